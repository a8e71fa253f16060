/*
 * Shows one cart row for an item and removes it on delete: the cart list loses the item first,
 * then the row destroys itself. The cart sets ItemData right after Instantiate, before Start reads
 * it.
 */
using Game.ItemsManager;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GoodsCartProductInitializer : MonoBehaviour
    {
        #region Variables

        public Item ItemData;
        
        [Space]

        [SerializeField] private TextMeshProUGUI itemNameText;
        [SerializeField] private TextMeshProUGUI itemPriceText;
        [SerializeField] private Button deleteButton;
        [SerializeField] private Image itemImage;
        #endregion


        #region Built-in Methods

        void Start()
        {
            itemNameText.text = ItemData.Name;
            itemPriceText.text = LocalizationManager.GetTranslation("Price") + ": " + ItemData.BuyPrice.ToString("N0") + " $";
            itemImage.sprite = ItemData.Icon;
            deleteButton.onClick.AddListener(DeleteItemFromCart);
            // Resets the parent container's scale to 1 each time a row starts.
            this.transform.parent.localScale = Vector3.one;
        }
        #endregion
        

        #region Actions

        private void DeleteItemFromCart()
        {
            ComputerController.Instance.PlaySFX("SFX.Click");
            GoodsAppCart.Instance.RemoveFromCart(ItemData);
            Destroy(gameObject);
        }
        #endregion
    }
}
