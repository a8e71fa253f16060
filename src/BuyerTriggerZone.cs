/*
 * Marks a customer as in the shop while it overlaps this trigger and outside once it leaves, by
 * setting BuyerZone on colliders tagged AI; such colliders must carry a BuyerController.
 */
using UnityEngine;

namespace Game
{
    public class BuyerTriggerZone : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("AI"))
                other.gameObject.GetComponent<BuyerController>().BuyerZone = SoundZone.Shop;
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("AI"))
                other.gameObject.GetComponent<BuyerController>().BuyerZone = SoundZone.Outside;
        }
    }
}
