/*
 * Drives one upgrade card bound to an UpgradeData asset. OnEnable shows the sprite, the localized
 * texts and the price. It enables the button only when money covers the price and sets the
 * not-available and completed overlays. Buying deducts the price, sets the matching GameManager
 * flag, unlocks an achievement for some types and then calls UpgradesController.EnableUpgrades.
 * The overlays read the same GameManager flags that buying sets.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Game.Data;

namespace Game
{
	public class UpgradeCardHook : MonoBehaviour
	{
		[SerializeField] private UpgradeData upgradeData;
		[Space]
		[SerializeField] private Image cardImage;
		[SerializeField] private TextMeshProUGUI upgradeHeaderText;
		[SerializeField] private TextMeshProUGUI upgradeDescriptionText;
		[SerializeField] private Button upgradeButton;
		[SerializeField] private TextMeshProUGUI buttonUpgradePrice;
		[SerializeField] private GameObject completedContentGO;
		[SerializeField] private GameObject notAvailableContentGO;

		private void Start()
		{
			// The listener is added once in Start, so enabling the card again adds no second
			// handler.
			upgradeButton.onClick.AddListener(Upgrade);
		}

		private void OnEnable()
		{
			cardImage.sprite = upgradeData.UpgradeSprite;
			// Keys are looked up under the "Upgrades/" prefix, so HeaderKey and DescriptionKey
			// hold only the part after it.
			upgradeHeaderText.text = LocalizationManager.GetTranslation("Upgrades/" + upgradeData.HeaderKey);
			upgradeDescriptionText.text = LocalizationManager.GetTranslation("Upgrades/" + upgradeData.DescriptionKey);
			buttonUpgradePrice.text = upgradeData.UpgradePrice.ToString("N0") + "$";
			
			UpdateAvailability();

			// Interactability is set only on enable and stays unchanged after a purchase, so
			// Upgrade checks the money again.
			upgradeButton.interactable = GameManager.Instance.Money >= upgradeData.UpgradePrice;
		}
		
		private void Upgrade()
		{
			// With too little money the click does nothing: no deduction, no sound and no flag.
			if (GameManager.Instance.Money < upgradeData.UpgradePrice)
				return;
			
			GameManager.Instance.Money -= upgradeData.UpgradePrice;
			AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.Buy");
			ActivateUpgrade(upgradeData.Upgrade);
			UpdateAvailability();
		}

		/// <summary>
		/// For a tiered upgrade, the not-available overlay shows until its prerequisite is owned.
		/// AdditionalAreaRight needs AdditionalAreaLeft, and each markup level needs the level
		/// before it. Barker always hides the overlay, and other types leave it as it was.
		/// </summary>
		private void UpdateAvailability()
		{
			// AdditionalAreaRight
			if (upgradeData.Upgrade == UpgradeType.AdditionalAreaRight)
				notAvailableContentGO.SetActive(GameManager.Instance.AdditionalAreaLeft ? false : true);

			// MarkupLevelTwo
			if (upgradeData.Upgrade == UpgradeType.MarkupLevelTwo)
				notAvailableContentGO.SetActive(GameManager.Instance.MarkupLevelFirst ? false : true);
			
			// MarkupLevelThree
			if (upgradeData.Upgrade == UpgradeType.MarkupLevelThree)
				notAvailableContentGO.SetActive(GameManager.Instance.MarkupLevelTwo ? false : true);
			
			// MarkupLevelFour
			if (upgradeData.Upgrade == UpgradeType.MarkupLevelFour)
				notAvailableContentGO.SetActive(GameManager.Instance.MarkupLevelThree ? false : true);
			
			// Barker
			if (upgradeData.Upgrade == UpgradeType.Barker)
				notAvailableContentGO.SetActive(false);

			// The completed overlay is only ever switched on, so once an upgrade is owned the
			// overlay stays visible.
			if (GameManager.Instance.AdditionalAreaLeft && upgradeData.Upgrade == UpgradeType.AdditionalAreaLeft)
				completedContentGO.SetActive(true);
			
			if (GameManager.Instance.AdditionalAreaRight && upgradeData.Upgrade == UpgradeType.AdditionalAreaRight)
				completedContentGO.SetActive(true);

			if (GameManager.Instance.CCTV && upgradeData.Upgrade == UpgradeType.CCTV)
				completedContentGO.SetActive(true);

			if (GameManager.Instance.Turnstile && upgradeData.Upgrade == UpgradeType.Turnstile)
				completedContentGO.SetActive(true);
			
			if (GameManager.Instance.MarkupLevelFirst && upgradeData.Upgrade == UpgradeType.MarkupLevelFirst)
				completedContentGO.SetActive(true);
			
			if (GameManager.Instance.MarkupLevelTwo && upgradeData.Upgrade == UpgradeType.MarkupLevelTwo)
				completedContentGO.SetActive(true);
			
			if (GameManager.Instance.MarkupLevelThree && upgradeData.Upgrade == UpgradeType.MarkupLevelThree)
				completedContentGO.SetActive(true);
			
			if (GameManager.Instance.MarkupLevelFour && upgradeData.Upgrade == UpgradeType.MarkupLevelFour)
				completedContentGO.SetActive(true);
			
			if (GameManager.Instance.BarkerWorker && upgradeData.Upgrade == UpgradeType.Barker)
				completedContentGO.SetActive(true);
		}

		/// <summary>
		/// Each case sets its flag and shows the completed overlay immediately. An UpgradeType
		/// outside the switch changes no flag but still reaches EnableUpgrades.
		/// </summary>
		private void ActivateUpgrade(UpgradeType upgradeType)
		{
			switch (upgradeType)
			{
				case UpgradeType.AdditionalAreaLeft:
					GameManager.Instance.AdditionalAreaLeft = true;
					SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_MorePlace);
					completedContentGO.SetActive(true);
					break;

				case UpgradeType.AdditionalAreaRight:
					GameManager.Instance.AdditionalAreaRight = true;
					completedContentGO.SetActive(true);
					break;

				case UpgradeType.CCTV:
					GameManager.Instance.CCTV = true;
					SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_CCTV);
					completedContentGO.SetActive(true);
					break;

				case UpgradeType.Turnstile:
					GameManager.Instance.Turnstile = true;
					completedContentGO.SetActive(true);

					break;

				case UpgradeType.MarkupLevelFirst:
					GameManager.Instance.MarkupLevelFirst = true;
					completedContentGO.SetActive(true);

					break;

				case UpgradeType.MarkupLevelTwo:
					GameManager.Instance.MarkupLevelTwo = true;
					completedContentGO.SetActive(true);

					break;

				case UpgradeType.MarkupLevelThree:
					GameManager.Instance.MarkupLevelThree = true;
					completedContentGO.SetActive(true);

					break;

				case UpgradeType.MarkupLevelFour:
					GameManager.Instance.MarkupLevelFour = true;
					completedContentGO.SetActive(true);

					break;

				case UpgradeType.Barker:
					GameManager.Instance.BarkerWorker = true;
					completedContentGO.SetActive(true);
					break;
			}
			
			// This runs after the flag is set, so the controller sees the new upgrade.
			UpgradesController.Instance.EnableUpgrades();
		}
	}
}
