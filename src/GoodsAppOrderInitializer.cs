/*
 * Drives one order card. InitOrder binds an order, fills its labels and subscribes to the day
 * tick; each tick counts DaysToDelivery down, and reaching zero delivers the order. Delivery
 * spawns the order's items in the delivery zone, shows a notification, unsubscribes from the tick
 * and removes the order from GoodsAppOrders.OrdersList. Because Order is a class, the card and
 * that list share the same object, so the countdown is visible through the list as well.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GoodsAppOrderInitializer : MonoBehaviour
    {
        #region Variables

        [SerializeField] private Image image;
        [SerializeField] private TextMeshProUGUI orderText;
        [SerializeField] private TextMeshProUGUI orderPrice;
        [SerializeField] private TextMeshProUGUI deliveryStatusText;
        [SerializeField] private TextMeshProUGUI orderPurchaseDayText;
        [Space]
        [SerializeField] private Sprite orderInProcessSprite;
        [SerializeField] private Sprite orderDeliveredSprite;

        private Order _order;

        #endregion
        

        #region Built-in Methods

        private void Start()
        {
            // Same-day orders never get a tick to count down, so they are delivered on the card's
            // first frame. Start runs after InitOrder because the owner calls InitOrder right
            // after Instantiate.
            if (_order.DaysToDelivery == 0 && !_order.IsDelivered)
            {
                InstantiateDelivery();
            }
        }

        private void OnEnable()
        {
            UpdateInformation();
        }

        #endregion
        

        #region Action Methods

        private void DaysDecreaser()
        {
            _order.DaysToDelivery--;
            // Uses <= so a count already at or below zero still delivers; an order with 2 days
            // delivers on the second tick.
            if (_order.DaysToDelivery <= 0) InstantiateDelivery();
        }

        private void InstantiateDelivery()
        {
            DeliveryZoneHook.Instance.InstantiateItems(_order.ItemsList);
            
            NotificationController.Instance.ShowNotification("Notification03", 60f);
            Debug.Log("<color=#27AE60>Items Delivered</color>");
            // Unsubscribing keeps this card from delivering again on later days. ItemRemove finds
            // the order by reference, since Order doesn't override Equals.
            GameManager.Instance.TODTime.OnDay -= DaysDecreaser;
            GoodsAppOrders.Instance.ItemRemove(_order);

            _order.IsDelivered = true;
            UpdateInformation();
        }

        public void AddElementToList()
        {
            GoodsAppOrders.Instance.OrdersList.Add(_order);
        }

        public void InitOrder(Order o)
        {
            _order = o;
            GameManager.Instance.TODTime.OnDay += DaysDecreaser;
            // D5 pads the id to five digits, so order 7 shows as #00007.
            orderText.text = LocalizationManager.GetTranslation("GoodsApp/Orders") + $" #{_order.OrderID:D5}";
            orderPrice.text = LocalizationManager.GetTranslation("GoodsApp/Order price") + $" {_order.OrderPrice:N0}$";
            orderPurchaseDayText.text = _order.PurchasedDay + " " + LocalizationManager.GetTranslation("DAY");
            UpdateInformation();
        }

        private void UpdateInformation()
        {
            deliveryStatusText.text = LocalizationManager.GetTranslation("GoodsApp/Delivery status") + $": {IsDeliveredGetString()}";
            UpdateStatusImage();
        }

        private string IsDeliveredGetString()
        {
            if (_order.IsDelivered)
                return LocalizationManager.GetTranslation("GoodsApp/Delivered");
            else
                return LocalizationManager.GetTranslation("GoodsApp/Shipping");
        }

        private void UpdateStatusImage()
        {
            image.sprite = _order.IsDelivered ? orderDeliveredSprite : orderInProcessSprite;
        }
        #endregion
    }
}
