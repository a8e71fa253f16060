/*
 * A UI card for one bill in BillsApp. InitCard must be called after Bill and BillsApp are set. It
 * caps the cost, adds it to GameManager.DebtValue, fills the texts and subscribes a day counter to
 * TODTime.OnDay unless the bill has expired. Each new day counts Bill.DaysToPay down (so a save keeps
 * the days left), and at zero the bill is marked expired and its cost doubles once. Paying deducts
 * the money and fades the card out; OnDestroy then undoes the debt, the event subscription and the
 * BillsApp bookkeeping.
 */
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class BillCardInitializer : MonoBehaviour
    {
        public BillStruct Bill;
        public BillsApp BillsApp { get; set; }

        #region UIElements
        
        [SerializeField] private CanvasGroup cardCanvasGroup;
        [SerializeField] private TextMeshProUGUI invoiceText;
        [SerializeField] private TextMeshProUGUI headerText;
        [SerializeField] private TextMeshProUGUI costText;
        [SerializeField] private TextMeshProUGUI daysLeftText;
        [SerializeField] private TextMeshProUGUI expiredText;
        
        [Space] 
        
        [SerializeField] private Button payButton;

        #endregion

        private string DaysToPay => $"{Bill.DaysToPay} {LocalizationManager.GetTranslation("Days to pay")}";
        private string GetCost => LocalizationManager.GetTranslation("Cost") + $": {Bill.Cost}$";
        
        public void InitCard()
        {
            // The cap applies only at init, and not to a bill loaded already expired. The doubling
            // in DaysDecreaser is not capped, so a 1500 bill reaches 3000 on expiry.
            if (Bill.Cost > 1500 && !Bill.IsBillExpired)
            {
                Bill.Cost = 1500;
            }
            
            // Removed again in OnDestroy or at expiry. Removing a handler that is already gone
            // does nothing.
            if (!Bill.IsBillExpired) GameManager.Instance.TODTime.OnDay += DaysDecreaser;
            GameManager.Instance.DebtValue += Bill.Cost;

            invoiceText.text = $"{LocalizationManager.GetTranslation("Bills/Invoice")} #{Bill.InvoiceID}";

            expiredText.gameObject.SetActive(Bill.IsBillExpired);
            daysLeftText.gameObject.SetActive(!Bill.IsBillExpired);
            
            headerText.text = BillsApp.GetBillHeader(Bill.BillType);
            costText.text = GetCost;
            daysLeftText.text = DaysToPay;
            
            payButton.onClick.AddListener(PayBill);
        }

        private void OnDestroy()
        {
            GameManager.Instance.TODTime.OnDay -= DaysDecreaser;
            GameManager.Instance.DebtValue -= Bill.Cost;
            Game.BillsApp.Instance.LoadExpiredInfo();
            
            BillsApp.ActiveBillsList.Remove(this);
            BillsApp.AmountOfBills--;
            BillsApp.Tooltip();
        }

        private void PayBill()
        {
            // Without enough money the click does nothing: no partial payment is taken and the
            // card stays.
            if (GameManager.Instance.Money < Bill.Cost)
            {
                return;
            }
            
            GameManager.Instance.Money -= Bill.Cost;
            ComputerController.Instance.PlaySFX("SFX.Buy");
            SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_Taxes);

            // Disabling the button blocks a second payment during the 1.35 s fade, before Destroy
            // triggers OnDestroy's bookkeeping.
            payButton.interactable = false;

            LeanTween.alphaCanvas(cardCanvasGroup, 0f, 1.35f).setOnComplete(() => Destroy(gameObject));
        }

        private void DaysDecreaser()
        {
            // Example: with DaysToPay 3, the count reads 2, then 1, then 0 on the third day, which
            // expires the bill and turns a 700 cost into 1400.
            Bill.DaysToPay--;

            daysLeftText.text = DaysToPay;

            if (Bill.DaysToPay <= 0)
            {
                Bill.IsBillExpired = true;
                expiredText.gameObject.SetActive(Bill.IsBillExpired);
                daysLeftText.gameObject.SetActive(!Bill.IsBillExpired);
                
                GameManager.Instance.DebtValue += Bill.Cost;
                Bill.Cost *= 2;
                costText.text = GetCost;
                Game.BillsApp.Instance.LoadExpiredInfo();
                // Unsubscribing stops the countdown, so the cost doubles only once.
                GameManager.Instance.TODTime.OnDay -= DaysDecreaser;
            }
        }
    }
}
