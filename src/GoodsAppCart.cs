/*
 * Runs the shop app's shopping cart. It keeps the list of chosen items, spawns a row for each one,
 * prices the cart for every shipping method, and turns the cart into an order on purchase. Adding
 * or removing items refreshes the cached shipping price of each method first; the purchase summary
 * then reads those cached prices together with the goods sum. The selected method is an index
 * shared by the toggles, the summary and the purchase. A purchase charges the total, passes a copy
 * of the items to the orders screen as a new order, empties the cart and switches to the orders
 * view.
 */
using Game.Data;
using I2.Loc;
using Sirenix.Utilities;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GoodsAppCart : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Set in Awake, so other components can reach the cart from Start onward; if several
        /// instances wake, the last one to wake wins.
        /// </summary>
        public static GoodsAppCart Instance;

        //HEADER//
        [SerializeField] private TextMeshProUGUI tabCartText;
        [SerializeField] private TextMeshProUGUI shoppingCartText;

        [SerializeField] private Transform shoppingCartParent;
        [SerializeField] private GameObject shoppingCartPrefab;

        //SHIPPING INFO//
        [SerializeField] private ShippingMethodsData shippingMethodsData;
        /// <summary>
        /// Scene widgets for each shipping method. Index i pairs with
        /// shippingMethodsData.ShippingMethods[i], so the data list must be at least as long as
        /// this array. ShippingPrice is a cache written by the price refresh methods.
        /// </summary>
        [SerializeField] private ShippingMethodStruct[] shippingMethods;
        
        //PURCHASE INFO//
        [Header("Purchase Information")]
        [SerializeField] private TextMeshProUGUI goodsAmountText;
        [SerializeField] private TextMeshProUGUI shippingMethodText;
        [SerializeField] private TextMeshProUGUI goodsPriceText;
        [SerializeField] private TextMeshProUGUI shippingPriceText;
        [SerializeField] private TextMeshProUGUI totalPriceText;

        [SerializeField] private Button purchaseButton;

        //OTHER
        public List<ItemsManager.Item> CartProducts = new List<ItemsManager.Item>();
        /// <summary>
        /// Index of the selected shipping method, used for both this array and the data list;
        /// InitCart sets it back to 0.
        /// </summary>
        private int _curShippingMethodID;
        /// <summary>
        /// Id given to the next order; it starts at 1, grows by one per purchase, and can be read
        /// and set through LastOrderID.
        /// </summary>
        private int _lastOrderID = 1;
        
        //GETTERS
        private int GetGoodsAmount => CartProducts.Count;

        private int GetTotalPrice => CalculateTotalPrice();

        /// <summary>
        /// Tab label with the item count in brackets; three items give the translated word followed
        /// by "(3)".
        /// </summary>
        private string GetTabCartText =>
            LocalizationManager.GetTranslation("GoodsApp/Cart") + $"({CartProducts.Count})";

        private string GetHeaderText => LocalizationManager.GetTranslation("GoodsApp/Shopping cart") +
                                        $"({CartProducts.Count})";

        public int LastOrderID
        {
            get => _lastOrderID;
            set => _lastOrderID = value;
        }
        #endregion


        #region Built-in Methods

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            purchaseButton.onClick.AddListener(PurchaseConfirm);
            // InitToggles indexes methods 0 to 2 directly, so shippingMethods needs at least three
            // entries or Start throws.
            InitToggles();
        }

        #endregion


        #region Actions

        /// <summary>
        /// Resets the selection to the first method and redraws everything. Shipping prices are
        /// recomputed before the summary because the summary shows the cached ShippingPrice of the
        /// chosen method.
        /// </summary>
        public void InitCart()
        {
            _curShippingMethodID = 0;
            tabCartText.text = GetTabCartText;
            shoppingCartText.text = GetHeaderText;
            UpdateShippingPrices();
            UpdatePurchaseInformation();
            InitShippingMethod();
        }

        public void AddItemToCart(ItemsManager.Item item)
        {
            CartProducts.Add(item);
            // The row is parented without keeping its world position. Its ItemData is set right
            // away so the row's Start, which runs later, can read it.
            var ItemGO = Instantiate(shoppingCartPrefab, shoppingCartParent, false);
            ItemGO.GetComponent<GoodsCartProductInitializer>().ItemData = item;
            // Only shipping prices are refreshed here; the summary stays as it is until a removal,
            // a toggle change or InitCart redraws it.
            UpdateShippingPrices();
            UpdateTabCartText();
        }

        public void RemoveFromCart(ItemsManager.Item item)
        {
            // List.Remove drops only the first equal entry, so if the same item was added twice,
            // one call removes one copy. The caller destroys its own row.
            CartProducts.Remove(item);
            UpdateTabCartText();
            UpdateShippingPrices();
            UpdatePurchaseInformation();
            shoppingCartText.text = GetHeaderText;
        }

        private void UpdateTabCartText()
        {
            // Also used on removal, so the add sound and the punch-scale pulse play for both.
            ComputerController.Instance.PlaySFX("SFX.CartProductAdd");
            LeanTween.scale(tabCartText.gameObject, Vector3.one * 1.1f, 1f).setEasePunch();
            tabCartText.text = GetTabCartText;
        }

        #endregion


        #region Purchasing 

        private void UpdatePurchaseInformation()
        {
            goodsAmountText.text = LocalizationManager.GetTranslation("GoodsApp/Goods Amount") + $": {GetGoodsAmount}";
            shippingMethodText.text = LocalizationManager.GetTranslation("GoodsApp/Shipping method") + $": {shippingMethodsData.ShippingMethods[_curShippingMethodID].MethodName}";
            totalPriceText.text = LocalizationManager.GetTranslation("GoodsApp/Total price") + $": {GetTotalPrice:N0}$";
            goodsPriceText.text = LocalizationManager.GetTranslation("GoodsApp/Goods Price") + $": {CalculateGoodsPrice():N0}$";
            shippingPriceText.text = LocalizationManager.GetTranslation("GoodsApp/Shipping Price") + $": {shippingMethods[_curShippingMethodID].ShippingPrice}$";

            // The button is enabled only when the cart is non-empty and the player can afford it.
            // Money 300 with a total of 365 leaves it disabled, and an empty cart stays disabled
            // even though its total is 0.
            if (GameManager.Instance.Money >= GetTotalPrice && GetGoodsAmount > 0)
                purchaseButton.interactable = true;
            else
                purchaseButton.interactable = false;
        }

        /// <summary>
        /// Goods sum plus shipping for the current method. With items priced 100, 200 and 50 and a
        /// PriceValue of 5, this is 350 + 15 = 365.
        /// </summary>
        private int CalculateTotalPrice()
        {
            return CalculateGoodsPrice() + CalculateShippingPrice(_curShippingMethodID);
        }

        private int CalculateGoodsPrice()
        {
            var sum = 0;
            foreach (var item in CartProducts)
            {
                sum += item.BuyPrice;
            }
            return sum;
        }
        
        private void PurchaseConfirm()
        {
            ComputerController.Instance.PlaySFX("SFX.Buy");
            
            SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_Products);
                
            // Money and the order are taken before ClearCart, because clearing empties
            // CartProducts; after that the total would be zero and the item list empty.
            GameManager.Instance.Money -= GetTotalPrice;
            // ToArray copies the items, so the order keeps them after the cart list is cleared.
            GoodsAppOrders.Instance.AddNewOrder(new Order
            {
                DaysToDelivery = shippingMethodsData.ShippingMethods[_curShippingMethodID].DaysToDelivery,
                IsDelivered = false,
                OrderID = _lastOrderID,
                OrderPrice = GetTotalPrice,
                PurchasedDay = GameManager.Instance.Day,
                ItemsList = CartProducts.ToArray()
            });
                
            // Incremented only after the order has taken the current id.
            _lastOrderID++;
            
            // If the same object carries a TaskImplementationHook, it is told to complete its
            // task.
            if (gameObject.GetComponent<TaskImplementationHook>())
            {
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();  
            }
            
            ClearCart();
            GoodsApp.Instance.OpenOrders();
        }

        private void ClearCart()
        {
            // Destroy is deferred to the end of the frame, so the loop can walk the children while
            // it removes them.
            foreach (Transform child in shoppingCartParent)
            {
                Destroy(child.gameObject);
            }
            
            CartProducts.Clear();
            UpdatePurchaseInformation();
            tabCartText.text = GetTabCartText;
            shoppingCartText.text = GetHeaderText;
        }
        #endregion
        
        
        
        #region SwitchShippingMethod

        private void InitToggles()
        {
            // Each listener ignores the bool it receives and re-reads the toggle in
            // ToggleOnValueChanged.
            shippingMethods[0].MethodToggle.onValueChanged.AddListener((a) =>
            {
                ToggleOnValueChanged(shippingMethods[0].MethodToggle, 0);
            });
            shippingMethods[1].MethodToggle.onValueChanged.AddListener((a) =>
            {
                ToggleOnValueChanged(shippingMethods[1].MethodToggle, 1);
            });
            shippingMethods[2].MethodToggle.onValueChanged.AddListener((a) =>
            {
                ToggleOnValueChanged(shippingMethods[2].MethodToggle, 2);
            });
            Debug.Log("InitToggles");
        }

        /// <summary>
        /// Setting isOn fires no event if the toggle is already on, so the explicit call makes sure
        /// index 0 is selected and the summary is redrawn either way.
        /// </summary>
        public void InitDefaultToggle()
        {
            shippingMethods[0].MethodToggle.isOn = true;
            ToggleOnValueChanged(shippingMethods[0].MethodToggle, 0);
        }

        private void ToggleOnValueChanged(Toggle toggle, int id)
        {
            // Toggles that switch off are ignored, so in a group only the newly switched-on toggle
            // changes the selection.
            if (!toggle.isOn)
                return;

            _curShippingMethodID = id;
            UpdatePurchaseInformation();
        }
        #endregion


        #region ShippingMethod
        private void InitShippingMethod()
        {
            // Labels get a day suffix only for methods with a delivery time: 3 days gives the name
            // followed by "(3 d.)", while same-day methods show just the name.
            for (int i = 0; i < shippingMethods.Length; i++)
            {
                if (shippingMethodsData.ShippingMethods[i].DaysToDelivery == 0)
                    shippingMethods[i].MethodNameText.text = shippingMethodsData.ShippingMethods[i].MethodName;
                else
                    shippingMethods[i].MethodNameText.text = shippingMethodsData.ShippingMethods[i].MethodName + $"({shippingMethodsData.ShippingMethods[i].DaysToDelivery} d.)";
                
                shippingMethods[i].MethodPriceText.text = LocalizationManager.GetTranslation("Price") + $": {CalculateShippingPrice(i).ToString("N0")} $";
                // Assigning through the array index writes into the stored struct itself, so the
                // cached price survives; writing to a copied local would not.
                shippingMethods[i].ShippingPrice = CalculateShippingPrice(i);
            }
        }

        private void UpdateShippingPrices()
        {
            for (int i = 0; i < shippingMethods.Length; i++)
            {
                shippingMethods[i].MethodPriceText.text = LocalizationManager.GetTranslation("Price") + $": {CalculateShippingPrice(i).ToString("N0")} $";
                shippingMethods[i].ShippingPrice = CalculateShippingPrice(i);
            }
        }

        private int CalculateShippingPrice(int shippingMethodID)
        {
            // Shipping is a flat price per item: PriceValue 5 with 3 items costs 15, and an empty
            // cart costs 0 for every method.
            return shippingMethodsData.ShippingMethods[shippingMethodID].PriceValue * CartProducts.Count;
        }
        #endregion
    }
    
    /// <summary>
    /// Widgets for each method plus the cached price. ShippingPrice is a property, so Unity does
    /// not serialize it; it is filled in at runtime.
    /// </summary>
    [System.Serializable]
    public struct ShippingMethodStruct
    {
        public TextMeshProUGUI MethodNameText;
        public TextMeshProUGUI MethodPriceText;
        public Toggle MethodToggle;
        public int ShippingPrice { get; set; }
    }
}
