/*
 * A store app opening on a welcome screen that leads to a goods section or a furniture section.
 * Each section opens on a fixed first category. ChangeCategory records CurGoodsCategory, shows the
 * catalogue area and rebuilds it with one card per item of the matching entry in goodsCategories.
 * OpenCart and OpenOrders hide the catalogue and hand their panels to GoodsAppCart and
 * GoodsAppOrders.Instance. OnAppEnabled must be called by whoever opens the app; it reinitializes
 * the cart and returns to the welcome screen.
 */
namespace Game
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GoodsApp : MonoBehaviour
    {
        public static GoodsApp Instance;
        public GoodsCategory CurGoodsCategory;

        [Space]
        [SerializeField] private GoodsCategoryStruct[] goodsCategories;

        [SerializeField] private GameObject welcomeContent;
        [SerializeField] private Button wGoodsButton;
        [SerializeField] private Button wFurnitureButton;

        [SerializeField] private GameObject goodsContent;
        [SerializeField] private GameObject furnitureContent;

        [SerializeField] private GameObject goodsCardPrefab;
        [SerializeField] private GameObject cartContentGO;
        [SerializeField] private GameObject ordersContentGO;
        [SerializeField] private Transform categoriesParent;
        [SerializeField] private Transform deliveryZoneTransform;

        [SerializeField] private GoodsAppCart goodsAppCart;
        public GoodsAppCart GoodsAppCart { get => goodsAppCart; set => goodsAppCart = value; }

        private GameObject _lastOpenedCategoryGO;


        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            wGoodsButton.onClick.AddListener(OpenGoodsContent);
            wFurnitureButton.onClick.AddListener(OpenFurnitureContent);
        }

        private void OpenFurnitureContent()
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");

            // The click sound plays at once but the screen swap waits half a second; repeated
            // clicks schedule repeated swaps.
            LeanTween.delayedCall(0.5f, () =>
            {
                welcomeContent.SetActive(false);
                furnitureContent.SetActive(true);
                goodsContent.SetActive(false);

                // The furniture section always opens on TradeRacks, and the goods section on
                // Monitors.
                ChangeCategory(GoodsCategory.TradeRacks);
            });
        }

        private void OpenGoodsContent()
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");

            LeanTween.delayedCall(0.5f, () =>
            {
                welcomeContent.SetActive(false);
                furnitureContent.SetActive(false);
                goodsContent.SetActive(true);

                ChangeCategory(GoodsCategory.Monitors);
            });
        }

        /// <summary>
        /// A plain public method rather than OnEnable, so nothing resets the screen unless a caller
        /// invokes it.
        /// </summary>
        public void OnAppEnabled()
        {
            GoodsAppCart.InitCart();

            welcomeContent.SetActive(true);
            furnitureContent.SetActive(false);
            goodsContent.SetActive(false);
        }

        public void OpenCart()
        {
            CurGoodsCategory = GoodsCategory.Cart;

            cartContentGO.SetActive(true);
            ordersContentGO.SetActive(false);
            // Hides the object two levels above categoriesParent, which assumes the card container
            // sits exactly that deep inside the catalogue view. Changing that hierarchy changes
            // what gets hidden here and in the sibling methods.
            categoriesParent.parent.parent.gameObject.SetActive(false);

            goodsAppCart.InitCart();
            goodsAppCart.InitDefaultToggle();
        }

        public void OpenOrders()
        {
            CurGoodsCategory = GoodsCategory.Orders;

            cartContentGO.SetActive(false);
            ordersContentGO.SetActive(true);
            categoriesParent.parent.parent.gameObject.SetActive(false);

            GoodsAppOrders.Instance.OpenOrders();
        }

        public void ChangeCategory(GoodsCategory categoryType)
        {
            // Set before InstantiateItems because GetGoodsCategory reads this field to pick the
            // item list.
            CurGoodsCategory = categoryType;

            cartContentGO.SetActive(false);
            ordersContentGO.SetActive(false);
            categoriesParent.parent.parent.gameObject.SetActive(true);

            InstantiateItems();
        }

        private GoodsCategoryStruct GetGoodsCategory()
        {
            foreach (GoodsCategoryStruct category in goodsCategories)
            {
                if (category.GoodsCategory == CurGoodsCategory)
                { 
                    return category;
                }
            }

            // Returned when no configured entry matches CurGoodsCategory.
            return new GoodsCategoryStruct();
        }

        private void InstantiateItems()
        {
            // Old cards are cleared first so a category switch never shows the previous category's
            // items.
            ClearItems();

            foreach (ItemsManager.GoodsItem goodsItem in GetGoodsCategory().CategoryGoods)
            {
                GoodsCardInitializer itemScript = Instantiate(goodsCardPrefab, categoriesParent).GetComponent<GoodsCardInitializer>();

                itemScript.Item = goodsItem;
                itemScript.InitCard();
            }
        }

        private void ClearItems()
        {
            // Destroy is deferred to the end of the frame, so the children stay attached and
            // iterating them while destroying is fine. The new cards coexist with the old ones
            // until the frame ends.
            foreach (Transform child in categoriesParent)
            {
                Destroy(child.gameObject);
            }
        }

    }
}
