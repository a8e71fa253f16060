/*
 * Spawns random dirt prefabs at given points under a shared container, and holds the live dirt
 * count that the dirt components adjust.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    public class MessController : MonoBehaviour
    {
        public static MessController Instance;
        
        public int AmountOfDirty;
        
        public GameObject[] ListOfDirtPrefabs;
        [SerializeField] public Transform DirtyContainer;

        private void Awake()
        {
            Instance = this;
        }

        public void SpawnDirt(Transform spawnPoint)
        {
            var dirty = Instantiate(GetRandomDirtPrefab(), spawnPoint.position, Quaternion.identity);
            dirty.transform.parent = DirtyContainer;
        }

        private GameObject GetRandomDirtPrefab()
        {
            // The integer overload excludes the upper bound: with three prefabs it returns 0 to 2.
            return ListOfDirtPrefabs[Random.Range(0, ListOfDirtPrefabs.Length)];
        }
    }
}
