/*
 * Serializable purchase record: id, price, purchase day, remaining delivery days, delivered flag
 * and the bought items.
 */
using Game.ItemsManager;

namespace Game
{
    [System.Serializable]
    public class Order
    {
        public int OrderID;
        public int OrderPrice;
        public bool IsDelivered;
        public int PurchasedDay;
        public int DaysToDelivery;

        public Item[] ItemsList;
    }
}
