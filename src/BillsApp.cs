/*
 * Runs the bills screen. GenerateBills counts down a day counter kept on GameManager. When the
 * counter reaches zero it creates electricity, tax and area bills, priced from the shop's upgrades
 * and recent income. Generated cards and cards restored by LoadBillFromSave follow the same
 * bookkeeping: AmountOfBills goes up, Tooltip refreshes the count badge, and the card is appended
 * to ActiveBillsList. LoadExpiredInfo copies GameManager's debt value and debt limit into text and
 * a slider. An attention panel follows IsNeedToBeShow each time the screen is enabled.
 */
namespace Game
{
    using I2.Loc;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class BillsApp : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it stays null until this component has woken.
        /// </summary>
        public static BillsApp Instance;

        [HideInInspector]
        public bool IsNeedToBeShow = true;

        [SerializeField] private GameObject iconTooltip;
        [SerializeField] private TextMeshProUGUI iconTooltipText;

        [Space]
        [SerializeField] private GameObject billCardPrefab;
        [SerializeField] private Transform billsParent;
        [SerializeField] private TextMeshProUGUI expiredIncoicesText;
        [SerializeField] private TextMeshProUGUI limitText;
        [SerializeField] private Slider limitSlider;

        [SerializeField] private GameObject attentionContent;
        [SerializeField] private Button attentionOKButton;

        /// <summary>
        /// Every card made by AddNewBill or LoadBillFromSave is appended here in creation order.
        /// </summary>
        public List<BillCardInitializer> ActiveBillsList = new List<BillCardInitializer>();

        /// <summary>
        /// The badge only changes inside Tooltip, so code that changes this count from outside must
        /// call Tooltip afterwards.
        /// </summary>
        public int AmountOfBills { get; set; }

        public void Awake()
        {
            Instance = this;
            // Hides the badge at startup while the count is still zero.
            Tooltip();
        }

        private void Start()
        {
            // Clears the flag and then reapplies it at once, so the panel closes now and stays
            // closed on every later OnEnable.
            attentionOKButton.onClick.AddListener(() => { IsNeedToBeShow = false; ShowAttention(); });
        }

        private void OnEnable() => ShowAttention();

        public void LoadExpiredInfo()
        {
            // The range is set before the value because Unity's Slider clamps value into the
            // current min and max. With DebtMax 5000 and DebtValue 1200, the value lands at 1200
            // and the labels read "…: 5,000$" and "…: 1,200$".
            limitSlider.minValue = 0;
            limitSlider.maxValue = GameManager.Instance.DebtMax;
            limitText.text = LocalizationManager.GetTranslation("Bills/Limit") + $": {GameManager.Instance.DebtMax:N0}$";
            expiredIncoicesText.text = LocalizationManager.GetTranslation("Bills/ExpiredText") + $": {GameManager.Instance.DebtValue:N0}$";
            limitSlider.value = GameManager.Instance.DebtValue;
        }

        public void GenerateBills()
        {
            // Each call counts down one step. With a counter of 1, this call drops it to 0,
            // creates three bills and resets it to 3, so the next bills come three calls later.
            GameManager.Instance.DaysBeforeBills--;

            if (GameManager.Instance.DaysBeforeBills <= 0)
            {
                AddNewBill(BillType.Electricity);
                AddNewBill(BillType.Tax);
                AddNewBill(BillType.Square);

                // Reset only after the Tax bill is built, because TaxBill reads this income.
                // Resetting first would always price the tax at 0.
                GameManager.Instance.ShopIncome3Days = 0;
                GameManager.Instance.DaysBeforeBills = 3;
            }
        }

        private void AddNewBill(BillType billType)
        {
            AmountOfBills++;
            Tooltip();

            BillCardInitializer newBillCard = Instantiate(billCardPrefab, billsParent).GetComponent<BillCardInitializer>();
            newBillCard.BillsApp = this;
            newBillCard.Bill = GetBill(billType);
            // Int Random.Range excludes its upper bound, so ids run from 101 to 9998; they are not
            // checked against existing cards.
            newBillCard.Bill.InvoiceID = Random.Range(101, 9999);
            newBillCard.InitCard();

            ActiveBillsList.Add(newBillCard);
        }

        /// <summary>
        /// Returns the localized title for a bill type, or an empty string for any type not listed.
        /// </summary>
        public string GetBillHeader(BillType billType)
        {
            switch (billType)
            {
                case BillType.Electricity:
                    return LocalizationManager.GetTranslation("Bills/ElectricityTax");
                case BillType.Tax:
                    return LocalizationManager.GetTranslation("Bills/Tax");
                case BillType.Square:
                    return LocalizationManager.GetTranslation("Bills/TaxOfArea");
            }

            return string.Empty;
        }

        /// <summary>
        /// Zero or a negative count hides the badge; otherwise the badge shows the number.
        /// </summary>
        public void Tooltip()
        {
            if (AmountOfBills <= 0)
            {
                iconTooltip.SetActive(false);
            }
            else
            {
                iconTooltip.SetActive(true);
                iconTooltipText.text = AmountOfBills.ToString();
            }
        }

        /// <summary>
        /// Any type outside the three cases yields a default BillStruct.
        /// </summary>
        private BillStruct GetBill(BillType billType)
        {
            switch (billType)
            {
                case BillType.Electricity:
                    return TaxElectricity();
                case BillType.Tax:
                    return TaxBill();
                case BillType.Square:
                    return TaxSquare();
            }

            return new BillStruct();
        }

        /// <summary>
        /// Starts at 45, doubles once for each extra area, then adds flat amounts that are not
        /// doubled. With both areas and CCTV: 45×2×2 = 180, plus 35 = 215. Due in 3 days.
        /// </summary>
        private BillStruct TaxElectricity()
        {
            BillStruct newData = new BillStruct();

            int tax = 45;

            if (GameManager.Instance.AdditionalAreaLeft)
            { tax *= 2; }

            if (GameManager.Instance.AdditionalAreaRight)
            { tax *= 2; }

            if (GameManager.Instance.CCTV)
            { tax += 35; }

            if (GameManager.Instance.Turnstile)
            { tax += 25; }

            newData.Cost = tax;
            newData.BillType = BillType.Electricity;
            newData.DaysToPay = 3;

            return newData;
        }

        private BillStruct TaxBill()
        {
            BillStruct newData = new BillStruct();

            // Integer division runs before the multiply, so income is taxed per whole hundred. An
            // income of 1999 gives 19×5 = 95, anything under 100 gives 0, negatives clamp to 0,
            // and from 30000 upward the result is capped at 1500.
            int tax = Mathf.Clamp(GameManager.Instance.ShopIncome3Days / 100 * 5, 0, 1500);

            newData.Cost = tax;
            newData.BillType = BillType.Tax;
            newData.DaysToPay = 3;

            return newData;
        }

        /// <summary>
        /// Starts at 50 and doubles per extra area, so 50, 100 or 200. Due in 5 days.
        /// </summary>
        private BillStruct TaxSquare()
        {
            BillStruct newData = new BillStruct();

            int tax = 50;

            if (GameManager.Instance.AdditionalAreaLeft)
            { tax *= 2; }

            if (GameManager.Instance.AdditionalAreaRight)
            { tax *= 2; }

            newData.Cost = tax;
            newData.BillType = BillType.Square;
            newData.DaysToPay = 5;

            return newData;
        }

        private void ShowAttention()
        {
            attentionContent.SetActive(IsNeedToBeShow);
        }

        public void LoadBillFromSave(BillStruct billStruct)
        {
            AmountOfBills++;
            Tooltip();

            // Passing true keeps the prefab's world position under billsParent, unlike AddNewBill,
            // which places it relative to the parent. The saved struct is used as is, including
            // its InvoiceID.
            BillCardInitializer newBillCard = Instantiate(billCardPrefab, billsParent, true).GetComponent<BillCardInitializer>();
            newBillCard.Bill = billStruct;
            newBillCard.BillsApp = this;
            newBillCard.InitCard();

            ActiveBillsList.Add(newBillCard);
        }
    }
}
