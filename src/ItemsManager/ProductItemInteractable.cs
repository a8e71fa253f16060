/*
 * Buys a shop item when the interaction key is pressed: if no crosshair loader runs and the mode
 * is Purchase, it checks money and inventory room, deducts the price, then plays a sound, adds the
 * item and advances a task.
 */
using Game;
using UnityEngine;

namespace Game.ItemsManager
{
    public class ProductItemInteractable : MonoBehaviour, IInteractable
    {
        public InteractionButtons interactionButtons;
        [Space] 
        public Item ItemData;
        public string ItemName
        {
            get => ItemData.Name;
            set => ItemData.Name = value;
        }

        public InteractionButtons InteractionButtons 
        {
            get => interactionButtons;
            set => interactionButtons = value;
        }
        
        public void Interact()
        {
            // Only the frame the key goes down counts, so holding the key buys once.
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Interaction))
                return;

            if (CrosshairController.Instance.StartProgressLoader)
                return;

            if (interactionButtons == InteractionButtons.Purchase)
            {
                // Equal money is enough: with 20 money and a price of 20 the purchase goes ahead
                // and leaves 0.
                if (GameManager.Instance.Money < ItemData.BuyPrice)
                {
                    NotificationController.Instance.ShowNotification("Notification01", 15f);
                    return;
                }
                
                // With no inventory room nothing is charged and no notification shows.
                if (InventoryController.Instance.CanAddMoreItems())
                {
                    GameManager.Instance.Money -= ItemData.BuyPrice;
                    Interaction();
                }
            }
        }

        void Interaction()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.Buy", true);
            InventoryController.Instance.TryAddItem(ItemData);
            
            TasksController.Instance.UpdateTask(GameManager.Instance.Task10, 1);
        }
    }
}
