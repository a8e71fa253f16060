/*
 * Asset type for furniture items; its only supported item type is Furniture.
 */
using UnityEngine;

namespace Game.ItemsManager
{
    [CreateAssetMenu(fileName = "Furniture Item", menuName = "Game Data/Items/Furniture")]
    public class FurnitureItem : Item
    {
        public override ItemType[] SupportedItemTypes => new[] { ItemType.Furniture };
    }
}
