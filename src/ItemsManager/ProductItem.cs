/*
 * Asset type for consumable products, carrying a product type plus the food and water amounts that
 * ProductInteraction adds when the product is used.
 */
using UnityEngine;

namespace Game.ItemsManager
{
    [CreateAssetMenu(fileName = "Product", menuName = "Game Data/Items/Product")]
    public class ProductItem : Item
    {
        #region Fields
        public ProductType ProductType;
        public float FoodBuff;
        public float WaterBuff;
        #endregion
        
        public override ItemType[] SupportedItemTypes => new[] { ItemType.Product };
    }
}
