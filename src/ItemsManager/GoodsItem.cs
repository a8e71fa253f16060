/*
 * Asset type for goods items, adding shop data to the base Item: category, shelf type, sell price
 * and the rating level that unlocks the item.
 */
using UnityEngine;

namespace Game.ItemsManager
{
    [CreateAssetMenu(fileName = "Goods Item", menuName = "Game Data/Items/Goods")]
    public class GoodsItem : Item
    {
        #region Fields
        protected const string GOODS_SETTINGS_GROUP = "/Goods Settings";
        public GoodsCategory Category;
        public ShelfType ShelfType;
        public int SellPrice;
        public RatingStarLevel RatingLevelToUnlock;
        #endregion

        #region Methods
        /// <summary>
        /// These set SellPrice to BuyPrice times 1.5, 2 or 2.5, rounded to the nearest whole
        /// number; BuyPrice 7 gives 10.5, which Mathf.RoundToInt rounds to the even value, 10.
        /// </summary>
        private void SellPriceIncreaserOne() => SellPrice = Mathf.RoundToInt(BuyPrice * 1.50f);
        private void SellPriceIncreaserTwo() => SellPrice = Mathf.RoundToInt(BuyPrice * 2.00f);
        private void SellPriceIncreaserThree() => SellPrice = Mathf.RoundToInt(BuyPrice * 2.50f);
        #endregion
        
        public override ItemType[] SupportedItemTypes => new[] { ItemType.Goods, ItemType.Furniture };
    }
}
