/*
 * Fills one product card in the shop from its GoodsItem: name, price, shelf type, icon and star
 * rating. It shows a lock overlay when the player's rating is below the item's required level. The
 * buy button passes the item to the cart through GoodsApp. InitCard must be called after Item is
 * assigned; Start only wires the button.
 */
using Game.ItemsManager;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GoodsCardInitializer : MonoBehaviour
    {
        #region Variables

        public GoodsItem Item;
        [SerializeField] private TextMeshProUGUI productNameText;
        [SerializeField] private TextMeshProUGUI productPrice;
        [SerializeField] private TextMeshProUGUI productShelfType;
        [SerializeField] private Image productImage;
        [SerializeField] private Button buyButton;

        [SerializeField] private GameObject lockedGO;
        [SerializeField] private Image[] starsImages;
        /// <summary>
        /// Formats with group separators and no decimals, so 1500 becomes "1,500$" in an English
        /// culture.
        /// </summary>
        private string GetPrice => Item.BuyPrice.ToString("N0") + "$";


        #endregion


        #region Built-in Methods
        
        private void Start()
        {
            buyButton.onClick.AddListener(AddToCart);
        }

        #endregion


        #region Actions

        public void InitCard()
        {
            if (Item == null)
            {
                Debug.LogError("[GoodsCardInitializer]: Item data is null!");
                return;
            }
            productNameText.text = Item.Name;
            productPrice.text = LocalizationManager.GetTranslation("Price") + ": " + GetPrice;
            
            // Shelf type None hides the label, but the text below is still written either way.
            if (Item.ShelfType == ShelfType.None)
            {
                productShelfType.gameObject.SetActive(false);
            }
            else
            {
                productShelfType.gameObject.SetActive(true);
            }

            productShelfType.text = LocalizationManager.GetTranslation("Shelf Type") + $": {Item.ShelfType}";
            productImage.sprite = Item.Icon;

            InitRating();
        }

        private void AddToCart()
        {
            GoodsApp.Instance.GoodsAppCart.AddItemToCart(Item);
        }
        
        private void InitRating()
        {
            // The n-th level fills the first n stars: Third fills stars 0 to 2 and empties 3 and
            // 4. starsImages needs five entries, and any other enum value leaves the fills
            // unchanged.
            switch (Item.RatingLevelToUnlock)
            {
                case RatingStarLevel.First:
                    starsImages[0].fillAmount = 1f;
                    starsImages[1].fillAmount = 0f;
                    starsImages[2].fillAmount = 0f;
                    starsImages[3].fillAmount = 0f;
                    starsImages[4].fillAmount = 0f;
                    break;
                case RatingStarLevel.Second:
                    starsImages[0].fillAmount = 1f;
                    starsImages[1].fillAmount = 1f;
                    starsImages[2].fillAmount = 0f;
                    starsImages[3].fillAmount = 0f;
                    starsImages[4].fillAmount = 0f;
                    break;
                case RatingStarLevel.Third:
                    starsImages[0].fillAmount = 1f;
                    starsImages[1].fillAmount = 1f;
                    starsImages[2].fillAmount = 1f;
                    starsImages[3].fillAmount = 0f;
                    starsImages[4].fillAmount = 0f;
                    break;
                case RatingStarLevel.Fourth:
                    starsImages[0].fillAmount = 1f;
                    starsImages[1].fillAmount = 1f;
                    starsImages[2].fillAmount = 1f;
                    starsImages[3].fillAmount = 1f;
                    starsImages[4].fillAmount = 0f;
                    break;
                case RatingStarLevel.Fifth:
                    starsImages[0].fillAmount = 1f;
                    starsImages[1].fillAmount = 1f;
                    starsImages[2].fillAmount = 1f;
                    starsImages[3].fillAmount = 1f;
                    starsImages[4].fillAmount = 1f;
                    break;
            }

            // Compares the enums by their underlying values, so it relies on the levels being
            // declared in ascending order. An item needing Fourth is locked for a player at Third
            // and open at Fourth or Fifth.
            if (Item.RatingLevelToUnlock > GameManager.Instance.ReviewerSystemData.RatingStarLevel)
            {
                lockedGO.SetActive(true);
            }
            else
            {
                lockedGO.SetActive(false);
            }
        }
        #endregion
    }
}
