/*
 * Drives one paint-color card in the shop UI. OnEnable reads the card's entry from
 * PaintController.WallColors by its 1-based ID, then shows its swatch, its price and the star
 * rating it needs, and locks the card if the shop rating is too low. A click charges the price and
 * stores the color for the current room through PaintController.UpdateColorID. It then calls
 * PaintController.UpdateCards, which resets the Used/PAINT state of every card for that room.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class ColorCardHook : MonoBehaviour
	{
		public enum PainterType
		{
			Wall,
			Floor
		}
		
		/// <summary>
		/// This is a 1-based index into PaintController.WallColors: ID 1 reads element 0. An ID of
		/// 0, or one past the array length, throws when the card is enabled or its state is set.
		/// </summary>
		public int ID;
		[Space]
		[SerializeField] private Image colorPreviewImage;
		[SerializeField] private TextMeshProUGUI priceText;
		[SerializeField] private Button paintButton;
		[SerializeField] private GameObject lockedGO;
		[SerializeField] private Image[] starsImages;

		/// <summary>
		/// Paint reads the price, painter type and color ID from this entry. It is refreshed in
		/// OnEnable and on every IsActivated set.
		/// </summary>
		private ColorStruct _colorStruct;
		
		public bool IsActivated
		{
			get { return _colorStruct.isActivated; }
			// The setter re-reads the entry before writing. Because ColorStruct is a class, the
			// flag is stored on the shared array element, and the getter sees it. The button's
			// first child must carry a TextMeshProUGUI label.
			set 
			{
				_colorStruct = PaintController.Instance.WallColors[ID - 1];
				_colorStruct.isActivated = value;
				if (_colorStruct.isActivated)
				{
					// Disabling the Button component stops clicks from reaching Paint while this
					// color is in use.
					paintButton.enabled = false;
					paintButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
						I2.Loc.LocalizationManager.GetTranslation("Used");
					paintButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Bold;
				}
				else
				{
					paintButton.enabled = true;
					paintButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
						I2.Loc.LocalizationManager.GetTranslation("PAINT");
					paintButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontStyle = FontStyles.Normal;
				}
			}
		}

		private void Start()
		{
			paintButton.onClick.AddListener(Paint);
		}

		/// <summary>
		/// Nothing changes if the money check fails. After payment, the room's color ID is stored
		/// before UpdateCards runs, because UpdateCards reads those IDs to decide which card shows
		/// Used.
		/// </summary>
		private void Paint()
		{
			ComputerController.Instance.PlaySFX("SFX.ButtonClick1");
			
			if (GameManager.Instance.Money < _colorStruct.paintPrice)
			{
				NotificationController.Instance.ShowNotification("Notification01", 15f);
				return;
			}

			GameManager.Instance.Money -= _colorStruct.paintPrice;
			
			// The cast passes the enum's value, 0 for Wall and 1 for Floor. UpdateColorID compares
			// that value against 0.
			if (_colorStruct.painterType == PainterType.Wall)
				PaintController.Instance.UpdateColorID(ShopPainterApp.Instance.CurRoomType, (int)PainterType.Wall, _colorStruct.ID);
			if (_colorStruct.painterType == PainterType.Floor)
				PaintController.Instance.UpdateColorID(ShopPainterApp.Instance.CurRoomType, (int)PainterType.Floor, _colorStruct.ID);

			IsActivated = true;
			
			paintButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
				I2.Loc.LocalizationManager.GetTranslation("Used");

			// This resets IsActivated on every card for the room, so the card that was in use
			// before returns to PAINT.
			PaintController.Instance.UpdateCards(ShopPainterApp.Instance.CurRoomType);
		}
		
		private void OnEnable()
		{
			_colorStruct = PaintController.Instance.WallColors[ID-1];
			colorPreviewImage.color = _colorStruct.PaintColor;
			// "N0" adds digit grouping and drops decimals, so a price of 15000 shows as "15,000"
			// under a culture that groups with commas.
			priceText.text = I2.Loc.LocalizationManager.GetTranslation("Price") + ": " + _colorStruct.paintPrice.ToString("N0") + " $";
			
			InitRating();
		}

		private void InitRating()
		{
			// Fills the first N of five star images for the level needed, so starsImages must hold
			// at least five entries. A level outside these five cases leaves the fills as they
			// were.
			switch (_colorStruct.ratingLevelToUnlock)
			{
				case RatingStarLevel.First:
					starsImages[0].fillAmount = 1;
					starsImages[1].fillAmount = 0;
					starsImages[2].fillAmount = 0;
					starsImages[3].fillAmount = 0;
					starsImages[4].fillAmount = 0;
					break;
				
				case RatingStarLevel.Second:
					starsImages[0].fillAmount = 1;
					starsImages[1].fillAmount = 1;
					starsImages[2].fillAmount = 0;
					starsImages[3].fillAmount = 0;
					starsImages[4].fillAmount = 0;
					break;
				
				case RatingStarLevel.Third:
					starsImages[0].fillAmount = 1;
					starsImages[1].fillAmount = 1;
					starsImages[2].fillAmount = 1;
					starsImages[3].fillAmount = 0;
					starsImages[4].fillAmount = 0;
					break;
				
				case RatingStarLevel.Fourth:
					starsImages[0].fillAmount = 1;
					starsImages[1].fillAmount = 1;
					starsImages[2].fillAmount = 1;
					starsImages[3].fillAmount = 1;
					starsImages[4].fillAmount = 0;
					break;
				
				case RatingStarLevel.Fifth:
					starsImages[0].fillAmount = 1;
					starsImages[1].fillAmount = 1;
					starsImages[2].fillAmount = 1;
					starsImages[3].fillAmount = 1;
					starsImages[4].fillAmount = 1;
					break;
			}

			// The enum values are compared by their underlying order. An equal level unlocks the
			// card; only a higher required level shows the lock.
			if (_colorStruct.ratingLevelToUnlock > GameManager.Instance.ReviewerSystemData.RatingStarLevel)
			{
				lockedGO.SetActive(true);
				return;
			}
			
			lockedGO.SetActive(false);
		}
	}
}
