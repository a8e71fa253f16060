/*
 * Fills the shop status screen from GameManager. InitApp writes the shop name, the open or closed
 * panel, the cashbox, income and visitor totals, and the teller panel. It unlocks an achievement
 * once all-time visitors reach 100. The withdraw button moves the whole cashbox into the player's
 * money and then disables itself until the cashbox is positive again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game 
{
	public class MyShopApp : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI shopNameText;
		[Space]
		[SerializeField] private GameObject openedUIGO;
		[SerializeField] private GameObject closedUIGO;
		[Space]
		[SerializeField] private TextMeshProUGUI cashboxValueText;
		[SerializeField] private Button withdrawMoneyButton;
		[Space]
		[SerializeField] private TextMeshProUGUI incomeDayText;
		[SerializeField] private TextMeshProUGUI incomeAllText;
		[SerializeField] private TextMeshProUGUI visitorsDayText;
		[SerializeField] private TextMeshProUGUI visitorsAllText;
		
		[Space]
		[SerializeField] private GameObject tellerContentGO;
		[SerializeField] private GameObject tellerEmptyUIGO;
		[SerializeField] private Image tellerImage;
		[SerializeField] private TextMeshProUGUI tellerNameText;
		[SerializeField] private TextMeshProUGUI tellerSalaryText;
		[SerializeField] private TextMeshProUGUI tellerSpeedText;

		private void Start()
		{
			withdrawMoneyButton.onClick.AddListener(WithdrawMoney);
		}

		/// <summary>
		/// Each value is read once per call, so the screen shows stale values until InitApp runs
		/// again.
		/// </summary>
		public void InitApp()
		{
			shopNameText.text = GameManager.Instance.ShopName;
			
			OpenCloseShop();
			
			CanWeWithdraw();
			cashboxValueText.text = GameManager.Instance.CashboxMoney.ToString("N0") + " $";
			incomeDayText.text = GameManager.Instance.ShopIncomeDay.ToString("N0") + " $";
			incomeAllText.text = GameManager.Instance.ShopIncomeAll.ToString("N0") + " $";
			visitorsDayText.text = GameManager.Instance.ShopVisitorsDay.ToString("N0");
			visitorsAllText.text = GameManager.Instance.ShopVisitorsAll.ToString("N0");

			TellerInit();
			
			if(GameManager.Instance.ShopVisitorsAll >= 100)
				SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_PopularPlace);
		}

		/// <summary>
		/// A cashbox of zero or below disables withdrawing; any positive amount enables it.
		/// </summary>
		private void CanWeWithdraw()
		{
			if (GameManager.Instance.CashboxMoney <= 0)
				withdrawMoneyButton.interactable = false;
			else
				withdrawMoneyButton.interactable = true;					
		}

		private void WithdrawMoney()
		{
			AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.Buy");
			// The money must be added before the cashbox is zeroed; swapping the two lines would
			// add 0. For example, Money 500 and cashbox 120 end as Money 620 and cashbox 0.
			GameManager.Instance.Money += GameManager.Instance.CashboxMoney;
			GameManager.Instance.CashboxMoney = 0;
			cashboxValueText.text = "0$";
			CanWeWithdraw();
		}

		private void OpenCloseShop()
		{
			if (GameManager.Instance.IsShopOpened)
			{
				openedUIGO.SetActive(true);
				closedUIGO.SetActive(false);
			}
			else
			{
				openedUIGO.SetActive(false);
				closedUIGO.SetActive(true);
			}
		}
		
		/// <summary>
		/// A null teller shows the empty placeholder and returns before any teller field is read.
		/// </summary>
		private void TellerInit()
		{
			if (GameManager.Instance.CashboxTeller == null)
			{
				tellerEmptyUIGO.SetActive(true);
				tellerContentGO.SetActive(false);
				return;
			}

			Data.TellerData curTeller = GameManager.Instance.CashboxTeller;
			
			tellerEmptyUIGO.SetActive(false);
			tellerContentGO.SetActive(true);
			tellerImage.sprite = curTeller.TellerPicture;
			tellerNameText.text = curTeller.TellerName;
			tellerSalaryText.text = curTeller.SalaryValue.ToString("N0") + " $";
			// SpeedValue is printed without number formatting, followed by "s".
			tellerSpeedText.text = curTeller.SpeedValue + "s";
		}
	}
}
