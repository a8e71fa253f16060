/*
 * Hands any object whose collider is tagged Item and touches this collider to the linked
 * ShelfController.
 */
using UnityEngine;

namespace Game
{
    public class ShelfTrigger : MonoBehaviour
    {
        public ShelfController ShelfController;

        private void OnCollisionEnter(Collision other)
        {
            if (!other.collider.CompareTag("Item")) return;

            ShelfController.AddItem(other.gameObject);
        }

        /// <summary>
        /// Links to the ShelfController on a parent and moves this object onto the Shelf layer.
        /// </summary>
        private void SetupShelfController()
        {
            ShelfController = GetComponentInParent<ShelfController>();
            gameObject.layer = LayerMask.NameToLayer("Shelf");
        }
    }
}
