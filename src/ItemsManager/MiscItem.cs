/*
 * Asset type for miscellaneous items; its only supported item type is Misc.
 */
using UnityEngine;

namespace Game.ItemsManager
{
    [CreateAssetMenu(fileName = "Misc Item", menuName = "Game Data/Items/Misc")]
    public class MiscItem : Item
    {
        public override ItemType[] SupportedItemTypes => new[] { ItemType.Misc };
    }
}
