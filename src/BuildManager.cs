/*
 * Each frame that a preview object is assigned and BuildSystem is not building, starts a build
 * session with that preview. Preview.Place clears the assignment, so no new session starts after
 * placing.
 */
using UnityEngine;

namespace Game
{
    public class BuildManager : MonoBehaviour
    {
        public static BuildManager Instance;

        public GameObject previewGameObject;
        public BuildSystem buildSystem;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if (previewGameObject != null && !buildSystem.isBuilding)
            {
                buildSystem.NewBuild(previewGameObject);
            }
        }
    }
}
