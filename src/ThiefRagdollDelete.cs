/*
 * Destroys its own object 30 seconds of scaled game time after Start, so spawned bodies clear
 * themselves away.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class ThiefRagdollDelete : MonoBehaviour
    {
        void Start()
        {
            StartCoroutine(Delete());
        }

        private IEnumerator Delete()
        {
            yield return new WaitForSeconds(30f);
            Destroy(gameObject);
        }
    }
}
