/*
 * Consumes the held product. It applies the product's food and water buffs to the player's hunger
 * and water, plays an eating or drinking sound by product type, then removes the item from the
 * inventory.
 */
using I2.Loc;
using UnityEngine;

namespace Game.ItemsManager
{
    public class ProductInteraction : MonoBehaviour 
    {
        public InteractionButtons interactionButtons;
        
        public ProductItem Item;
        
        public void UseProduct()
        {
            // Each stat ends clamped to 0–100; hunger 90 with a FoodBuff of 25 ends at 100.
            GameManager.Instance.HungerValue = Mathf.Clamp(GameManager.Instance.HungerValue += Item.FoodBuff, 0, 100);
            GameManager.Instance.WaterValue = Mathf.Clamp(GameManager.Instance.WaterValue += Item.WaterBuff, 0, 100);

            if (Item.ProductType == ProductType.Hunger) AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.Eating1");
            else if (Item.ProductType == ProductType.Hydration) AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.Drinking1");
            
            InventoryController.Instance.RemoveItem();
        }
    }
}
