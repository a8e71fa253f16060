/*
 * Hire card for one teller: shows the picture, name, age, salary and speed, and toggles between
 * hiring and dismissing. Only one teller can be assigned, through GameManager.CashboxTeller, to
 * the single CashboxController. The card caches that controller in _cashbox while its teller is
 * hired. Each OnEnable rebuilds the card, marking the teller as hired again if it is the assigned
 * one.
 */
using Game.Data;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class HireCardInitializer : MonoBehaviour
    {
        #region Variables

        public TellerData tellerData;

        [Space]

        [SerializeField] private Image workerImage;
        [SerializeField] private TextMeshProUGUI wNameAndYearsText;
        [SerializeField] private TextMeshProUGUI wSalaryText;
        [SerializeField] private TextMeshProUGUI wSpeedText;
        
        [SerializeField] private Button hireButton;
        [SerializeField] private Color hireColor;
        [SerializeField] private Color fireColor;

        /// <summary>
        /// Set on hire, or when InitCard finds this teller assigned, and cleared on dismissal; the
        /// dismiss path uses it to remove the teller.
        /// </summary>
        private CashboxController _cashbox;
        #endregion


        #region Built-in Methods

        void Start()
        {
            hireButton.onClick.AddListener(HireOrFire);
        }

        private void OnEnable()
        {
            InitCard();
        }
        #endregion


        #region Actions

        public void InitCard()
        {
            if (tellerData == null)
            {
                return;
            }
            
            // This only ever sets the flag to true; a teller that isn't assigned keeps whatever
            // IsTellerHired already holds.
            if (GameManager.Instance.CashboxTeller != null && GameManager.Instance.CashboxTeller == tellerData)
            {
                tellerData.IsTellerHired = true;
                _cashbox = GameManager.Instance.CashboxController;
            }

            workerImage.sprite = tellerData != null ? tellerData.TellerPicture : workerImage.sprite;
            wNameAndYearsText.text = tellerData.TellerName + ", " + tellerData.TellerAge + " y.o";
            wSalaryText.text = LocalizationManager.GetTranslation("Salary") + ": " + tellerData.SalaryValue + "$ / 3 day";
            wSpeedText.text = LocalizationManager.GetTranslation("Speed") + ": " + tellerData.SpeedValue + " sec per 1 client";

            InitIsTellerHired();
        }
        #endregion

        
        #region Hire Or Fire

        private void HireOrFire()
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");
            // The button is disabled while the 0.25 s punch plays, and the decision is made in its
            // completion callback, so repeated clicks during the animation are ignored.
            hireButton.interactable = false;

            LeanTween.scale(
                hireButton.gameObject, Vector3.one * 0.9f,
                0.25f).setEasePunch().setOnComplete(() =>
            {
                hireButton.transform.localScale = Vector3.one;
                hireButton.interactable = true;
                
                // Affordability is checked only for hiring. Money 100 with a salary of 150 shows a
                // notification and changes nothing, while dismissing works regardless of money.
                if (GameManager.Instance.Money < tellerData.SalaryValue && tellerData.IsTellerHired == false)
                {
                    NotificationController.Instance.ShowNotification("Notification01", 15f);
                    return;
                }

                if (tellerData.IsTellerHired)
                {
                    tellerData.IsTellerHired = false;
                    _cashbox.RemoveTeller();
                    _cashbox = null;
                    GameManager.Instance.CashboxTeller = null;
                    InitIsTellerHired();
                    return;
                }

                // CheckFreeCashBoxes also performs the assignment, so once it returns true the
                // teller already stands at the cashbox and only the flag and payment remain.
                if (!CheckFreeCashBoxes(tellerData))
                {
                    return;
                }

                tellerData.IsTellerHired = !tellerData.IsTellerHired;
                // The salary is charged once at hiring; the label shows it as a rate per three
                // days.
                GameManager.Instance.Money -= tellerData.SalaryValue;

                NotificationController.Instance.ShowNotification("Notification09", 15f);
                SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_Employee);

                InitIsTellerHired();
            });
        }

        private void InitIsTellerHired()
        {
            if (tellerData.IsTellerHired)
            {
                // Expects the label text to be on the button's first child.
                hireButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
                    LocalizationManager.GetTranslation("Dismiss") ?? "";
                hireButton.gameObject.GetComponent<Image>().color = fireColor;
            }
            else
            {
                hireButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
                    LocalizationManager.GetTranslation("Hire") ?? "";
                hireButton.gameObject.GetComponent<Image>().color = hireColor;
            }
        }

        private bool CheckFreeCashBoxes(TellerData teller)
        {
            // No cashbox gives one notification and an occupied cashbox another; only a free
            // cashbox takes the teller.
            if (GameManager.Instance.CashboxController == null)
            {
                NotificationController.Instance.ShowNotification("Notification07", 15f);
                return false;
            }
            else if (GameManager.Instance.CashboxTeller == null)
            {
                GameManager.Instance.CashboxTeller = teller;
                GameManager.Instance.CashboxController.InstantiateTeller(teller);
                _cashbox = GameManager.Instance.CashboxController;
                return true;
            }
            NotificationController.Instance.ShowNotification("Notification06", 15f);
            return false;
        }
        #endregion
    }
}
