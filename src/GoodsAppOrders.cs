/*
 * Keeps the list of pending orders, one card per order under ordersParent, and the counts shown in
 * the orders tab and header. New purchases arrive through AddNewOrder, which has the card add its
 * order to OrdersList. Loading rebuilds the cards from an already filled OrdersList without adding
 * the orders again. Delivered orders leave the list through ItemRemove, which refreshes both
 * counters.
 */
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Game
{
    public class GoodsAppOrders : MonoBehaviour
    {
        #region Variables

        public static GoodsAppOrders Instance;

        [SerializeField] private TextMeshProUGUI ordersTabText;
        [SerializeField] private TextMeshProUGUI deliveringHeaderText;
        
        
        [SerializeField] private Transform ordersParent;
        [SerializeField] private GameObject orderPrefab;
        public List<Order> OrdersList = new List<Order>();
        
        private string GetTabOrderText => LocalizationManager.GetTranslation("GoodsApp/Orders") + $" ({OrdersList.Count})";

        private string GetDeliveringHeaderText =>
            LocalizationManager.GetTranslation("GoodsApp/Delivering") + $" ({OrdersList.Count})";
        #endregion
        
        
        #region Built-in Methods

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            ordersTabText.text = GetTabOrderText;
        }

        #endregion
        
        
        #region Actions

        public void OpenOrders()
        {
            deliveringHeaderText.text = GetDeliveringHeaderText;
        }
        
        public void LoadOrdersFromSave()
        {
            foreach (Transform child in ordersParent)
            {
                Destroy(child.gameObject);
            }

            // AddNewOrderFromSave must not add to OrdersList: the list is being enumerated here,
            // so adding would throw as well as duplicate entries.
            foreach (var order in OrdersList)
            {
                AddNewOrderFromSave(order);
            }
        }
        #endregion


        #region Orders

        public void AddNewOrder(Order order)
        {
            var instOrder = Instantiate(orderPrefab, ordersParent, true);
            instOrder.GetComponent<GoodsAppOrderInitializer>().InitOrder(order);
            // The card is initialized first so its order is set before it is appended to
            // OrdersList.
            instOrder.GetComponent<GoodsAppOrderInitializer>().AddElementToList();
            UpdateTabOrdersText();
        }

        public void ItemRemove(Order order)
        {
            OrdersList.Remove(order);
            // The header is refreshed only here and in OpenOrders, so adding orders updates the
            // tab count but not the header.
            deliveringHeaderText.text = GetDeliveringHeaderText;
            UpdateTabOrdersText();
        }

        private void AddNewOrderFromSave(Order order)
        {
            var instFromSave = Instantiate(orderPrefab, ordersParent, true);
            instFromSave.GetComponent<GoodsAppOrderInitializer>().InitOrder(order);
            UpdateTabOrdersText();
        }

        private void UpdateTabOrdersText()
        {
            LeanTween.scale(ordersTabText.gameObject, Vector3.one * 1.1f, 1f).setEasePunch();
            ordersTabText.text = GetTabOrderText;
        }
        #endregion
    }
}
