/*
 * Trigger zone for an object tagged Player. On entry it shows the blocked-area UI with a callback
 * that moves the player to TeleportationPoint, and on exit it hides that UI. Start caches the
 * PlayerController and prepares the blocked UI once per zone.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(BoxCollider))]
    public class BlockedZoneHook : MonoBehaviour
    {
        public Transform TeleportationPoint;
        public Transform ThrowPosition;
        
        private PlayerController _playerController;
        
        private void Start()
        {
            _playerController = FindObjectOfType<PlayerController>();
            UIController.Instance.InitBlockedUIContent();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                UIController.Instance.ShowBlockedUIContent(TeleportPlayer);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                UIController.Instance.HideBlockedUIContent();
            }
        }

        private void TeleportPlayer()
        {
            // Sets the transform position directly, so the player keeps their rotation.
            _playerController.transform.position = TeleportationPoint.position;
        }
    }
}
