/*
 * Keeps the dumpster's contents list in step with colliders entering and leaving this trigger.
 */
using UnityEngine;

namespace Game
{
    public class DumpsterTrigger : MonoBehaviour
    {
        public DumpsterController DumpsterController;

        private void OnTriggerEnter(Collider other)
        {
            DumpsterController.DumpsterList.Add(other.gameObject);
        }

        private void OnTriggerExit(Collider other)
        {
            // Remove drops only the first matching entry.
            DumpsterController.DumpsterList.Remove(other.gameObject);
        }
    }
}
