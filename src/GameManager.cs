/*
 * Controls the shop scene as a whole: it holds player, shop and economy state, connects
 * time-of-day events to daily saving, bills and stat resets, and drains hunger and water once per
 * game minute. It writes money, day and time to the UI on every physics step. The shop is opened
 * through the isShopOpened setter, which checks the cashbox and shelves before it starts the buyer
 * and thief spawning coroutines on this component. Because those coroutines belong to this
 * component, StopAllCoroutines here is what stops spawning. Start reads the shop name that the
 * main menu's new-game path saved, and Awake reads the debug flag saved there.
 */
using Game.Data;
using Game.Data.Reviewer;
using Game.Data.Task;
using I2.Loc;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Order -100 runs Awake before scripts with the default order, so Instance is set before their
    /// Awake or Start reads it.
    /// </summary>
    [DefaultExecutionOrder(-100)]
    public class GameManager : MonoBehaviour
    {
        #region instances

        /// <summary>
        /// Set in Awake; other scripts reach this manager through this reference.
        /// </summary>
        public static GameManager Instance;
        public InputData InputData;
        public ItemsData ItemsData;
        public ReviewerSystemData ReviewerSystemData;
        public ReviewerApp ReviewerApp;
        public BillsApp BillsApp;
        public TOD_Sky TODSky;
        public TOD_Time TODTime;
        public GameObject FPSGameObject;
        public FirstPersonAIO FP;
        public TextMeshPro ShopName3DText;

        public QuantumConsole QuantumConsole;
        public ElectricBoxHook ElectricBoxHook;
        public CashboxRepairHook CashboxRepairHook;

        #endregion


        #region variables

        [Space]
        public string CurrentLocalizationKey;

        /// <summary>
        /// Filled from SaveManager in Awake.
        /// </summary>
        public string GameSavedTime;

        [Space(20)]
        public string ShopName;

        /// <summary>
        /// Loaded from the "Debug" key in ShopNameData.json with a default of false, and used to
        /// activate or hide the console object.
        /// </summary>
        public bool IsConsoleActive;

        #endregion

        #region cashbox

        [Space]
        [Header("Cashbox")]
        private int _cashboxMoney;

        public CashboxController CashboxController;

        public TellerData CashboxTeller;
        public TellerData[] Tellers;

        /// <summary>
        /// Only increases count as income. Going from 100 to 150 adds 50 to the daily, three-day
        /// and all-time totals. Going from 150 to 120 adds 0 and just stores 120.
        /// </summary>
        public int CashboxMoney
        {
            get => _cashboxMoney;
            set
            {
                var income      =  Mathf.Max(0, value - _cashboxMoney);
                ShopIncomeDay   += income;
                ShopIncome3Days += income;
                ShopIncomeAll   += income;
                _cashboxMoney   =  value;
            }
        }

        /// <summary>
        /// Floors the fractional hour and pads the minute to two digits, so hour 13.75 and minute 5
        /// give "13:05".
        /// </summary>
        public string GetTime =>
            (int) Mathf.Floor(TODSky.Cycle.Hour) + ":" + TODSky.Cycle.Minute.ToString("00");
        
        public string GetDay => Day.ToString();

        /// <summary>
        /// "N0" prints no decimals and uses the culture's group separator, so 12345 gives "12,345
        /// $" in an English culture.
        /// </summary>
        public string GetMoney => Money.ToString("N0") + " $";

        /// <summary>
        /// Produces "code (language name)", which is shown as CurrentLocalizationKey.
        /// </summary>
        private string GetCurrentLocalizationString =>
            LocalizationManager.CurrentLanguageCode + " (" + LocalizationManager.CurrentLanguage + ")";

        #endregion

        #region light switches

        [Space]
        [Header("Light Switches")]
        public LightSwitchController MainSwitch;

        #endregion


        #region game settings

        public int Day = 1;
        public float DayLengthInMinutes = 20;
        public int DebtValue;
        [Space]
        public int DaysBeforeBills = 3;
        public int DebtMax         = 3500;

        [Space]
        public float ShopRating = 0.05f;

        /// <summary>
        /// The checked way to open or close the shop. Opening can fail on any of three guards. Each
        /// guard shows a notification, stops spawning coroutines, resets the flag to closed and
        /// closes the UI. None of the guards fire when the value is false.
        /// </summary>
        public bool isShopOpened
        {
            get => IsShopOpened;
            set
            {
                IsShopOpened = value;

                // This null check has to come first, because the next guard reads
                // CashboxController.IsCashboxAvailable and would throw on a missing controller.
                if (CashboxController == null && IsShopOpened)
                {
                    NotificationController.Instance.ShowNotification("Notification07", 15f);
                    StopAllCoroutines();
                    IsShopOpened = false;
                    UIController.Instance.ShopOpenClose(false);
                    return;
                }

                if (IsShopOpened && !CashboxController.IsCashboxAvailable)
                {
                    NotificationController.Instance.ShowNotification("Notification08", 15f);
                    StopAllCoroutines();
                    IsShopOpened = false;
                    UIController.Instance.ShopOpenClose(false);
                    return;
                }


                // A shop with no shelf points cannot open, because buyers would have nowhere to
                // go.
                if (BuyersController.Instance.shelfPoints.Count <= 0 && IsShopOpened)
                {
                    NotificationController.Instance.ShowNotification("Notification11", 15f);
                    StopAllCoroutines();
                    IsShopOpened = false;
                    UIController.Instance.ShopOpenClose(false);
                    return;
                }

                UIController.Instance.ShopOpenClose(value);

                if (value)
                {
                    // The task progress and the achievement are granted only when an opening
                    // passes all three guards.
                    TasksController.Instance.UpdateTask(Task9, 1);

                    SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_BusinessStarted);
                }

                // Starts spawning when the shop is open and the cashbox is usable, and otherwise
                // stops every coroutine on this component.
                TryToSpawnBuyers();
            }
        }

        /// <summary>
        /// When set, Start marks every task in the task list as incomplete.
        /// </summary>
        public bool IsFirstStart;
        /// <summary>
        /// Writing this field directly skips the checks, the UI update and the spawning that the
        /// isShopOpened property performs.
        /// </summary>
        public bool IsShopOpened;
        public bool IsElectricBoxRepaired;
        public bool IsLightInShop;
        public bool IsCashboxRepaired;
        public bool IsGameEnded;

        #endregion

        #region botManager

        public bool MarkupLevelFirst = true;

        #endregion

        #region shopStats

        public int ShopIncomeDay;
        public int ShopIncome3Days;
        public int ShopIncomeAll;
        public int ShopVisitorsDay;
        public int ShopVisitorsAll;

        #endregion


        #region items

        [Space]
        public bool AdditionalAreaLeft;

        public bool AdditionalAreaRight;

        public bool CCTV;

        public bool Turnstile;

        public bool MarkupLevelTwo;

        public bool MarkupLevelThree;

        public bool MarkupLevelFour;

        public bool BarkerWorker;

        #endregion

        #region chestsApp

        [Space]
        public int ChestsAppWins;

        public int ChestsAppLoses;

        #endregion

        #region Settigns

        [Space]
        public long Money;

        public float CurMarkupLevel;
        public SoundZone PlayerSoundZone;

        #endregion

        #region tasks


        [Space] public TaskData Task9;
        public TaskData Task10;
        public TaskData Task11;
        public TaskData Task12;

        #endregion


        #region TestEnv

        public GameObject TestEnvironment;

        #endregion


        #region player-sliders

        public bool CanSprint = true;
        /// <summary>
        /// Baseline drain rates are recorded in the Init methods. The sprint logic restores the
        /// per-minute rates from these baselines.
        /// </summary>
        private float _hungerValueInMinuteDefault;
        private float _waterValueInMinuteDefault;
        /// <summary>
        /// Holds the walk speed from before the low-stat slowdown, so lifting the slowdown restores
        /// it.
        /// </summary>
        private float _playerWalkSpeedDefault;

        [Space]
        public float HungerValue           = 100; 
        /// <summary>
        /// Doubled while sprinting, because SprintIncreaserHunger overwrites it with the sprint
        /// rate.
        /// </summary>
        public float HungerValueInMinute   = 0.03f;
        public float SprintHungerValueIncreaser = 2;

        [Space]
        public float WaterValue            = 100;
        public float WaterValueInMinute   = 0.03f;
        public float SprintWaterValueIncreaser = 2;

        /// <summary>
        /// These flags make each debuff apply once and lift once, instead of being reapplied every
        /// minute.
        /// </summary>
        private bool _isStaminaDebuffActive;
        private bool _isLowDebuffActive;
        
        /// <summary>
        /// These flags make the sprint multiplier apply once per sprint, not once per minute.
        /// </summary>
        private bool _isHungerSprintActive;
        private bool _isWaterSprintActive;

        #endregion


        private void Awake()
        {
            Instance                 = this;

            GameSavedTime            = SaveManager.GetSaveTime();
            // The menu resets this key to false whenever a new game is created.
            IsConsoleActive          = ES3.Load("Debug", "ShopNameData.json", false);
            QuantumConsole.gameObject.SetActive(IsConsoleActive);
            
            CurrentLocalizationKey   = GetCurrentLocalizationString;

            // Copies the day length and the current day into the time-of-day system before Start
            // subscribes to its events.
            TODTime.DayLengthInMinutes = DayLengthInMinutes;
            TODSky.Cycle.Day         = Day;
        }


        private void Start()
        {
            // Uses the property, not the field, so the scene starts with the UI showing closed and
            // spawning stopped.
            isShopOpened = false;

            // This overload has no default, so the menu must already have saved the ShopName key.
            ShopName = ES3.Load<string>("ShopName", "ShopNameData.json");

            ShopName3DText.text = ShopName;

            // Records the baseline drain rates before the first OnMinute tick can change them.
            InitHungerSlider();
            InitWaterSlider();

            UpgradesController.Instance.EnableUpgrades();

            _playerWalkSpeedDefault = FP.walkSpeed;

            //todsky events
            TODTime.OnDay            += () => { Day = TODSky.Cycle.Day; };
            // Subscribed right after the day-sync handler. Delegates run in subscription order, so
            // Day is already current when the game saves, bills are generated and daily stats are
            // reset.
            TODTime.OnDay            += SaveGame;
            TODTime.OnDay            += BillsApp.Instance.GenerateBills;
            TODTime.OnDay            += UpdateShopStats;
            TODTime.OnMinute         += UpdateHungerSlider;
            TODTime.OnMinute         += UpdateWaterSlider;

            // Subscribed after both slider updates, so the debuffs see this minute's hunger and
            // water values.
            TODTime.OnMinute += SlidersDebuffers;

            // Street lights are optional in the scene. The crowd controller below is used without
            // a null check.
            if (StreetLightController.Instance != null)
            {
                TODTime.OnSunset  += StreetLightController.Instance.EnableLights;
                TODTime.OnSunrise += StreetLightController.Instance.DisableLights;
            }

            TODTime.OnSunset         += CrowdController.Instance.IncreaseTimeToWait;
            TODTime.OnSunrise        += CrowdController.Instance.DecreaseTimeToWait;

            // A first start clears task completion left over in the shared task data.
            if (IsFirstStart)
            {
                foreach (TaskData taskData in TasksController.Instance.TasksData.TasksList)
                {
                    taskData.IsTaskCompleted = false;
                }
            }
        }


        /// <summary>
        /// Runs every physics step, so the UI text and the task and achievement checks follow each
        /// change in money.
        /// </summary>
        private void FixedUpdate()
        {
            UIController.Instance.MoneyText.text = GetMoney;
            UIController.Instance.DayText.text   = GetDay;
            UIController.Instance.DayTimeText.text = GetTime;

            // Task 11 completes once money reaches 5000.
            if (Money >= 5000 && !Task11.IsTaskCompleted)
            {
                TasksController.Instance.UpdateTask(Task11);
            }

            // Buying either extra area completes task 12.
            if ((AdditionalAreaLeft || AdditionalAreaRight) && !Task12.IsTaskCompleted)
            {
                TasksController.Instance.UpdateTask(Task12);
            }

            // These calls repeat every step, but GetAchievement returns early once an unlock has
            // been recorded locally.
            if (Money >= 1000)
            {
                SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_Money);
            }

            if (Money >= 100000)
            {
                SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_BigMoney);
            }
        }

        /// <summary>
        /// Fixes the slider range at 0 to 100 and shows the current value.
        /// </summary>
        private void InitHungerSlider()
        {
            _hungerValueInMinuteDefault = HungerValueInMinute;

            UIController.Instance.HungerSlider.minValue = 0;
            UIController.Instance.HungerSlider.maxValue = 100;
            UIController.Instance.HungerSlider.value    = HungerValue;
        }
        private void InitWaterSlider()
        {
            _waterValueInMinuteDefault = WaterValueInMinute;

            UIController.Instance.WaterSlider.minValue = 0;
            UIController.Instance.WaterSlider.maxValue = 100;
            UIController.Instance.WaterSlider.value    = WaterValue;
        }
        /// <summary>
        /// Once per game minute, this method updates the rate for sprinting, subtracts it and
        /// clamps the result to 0 to 100. Starting at 10.02 with a sprint rate of 0.06, the value
        /// becomes 9.96 and the fill turns red, since it is now 10 or less.
        /// </summary>
        private void UpdateHungerSlider()
        {
            SprintIncreaserHunger(ref HungerValueInMinute, _hungerValueInMinuteDefault);
            HungerValue = Mathf.Clamp(HungerValue -= HungerValueInMinute, 0, 100);
            UIController.Instance.HungerSlider.value = HungerValue;
            
            if (HungerValue <= 10)
            {
                // Finds the fill image through the standard Slider child path "Fill Area"/"Fill"
                // every minute.
                UIController.Instance.HungerSlider.transform.Find("Fill Area").Find("Fill")
                            .GetComponent<Image>().color = ConstValues.REDColor;
            }
            else
            {
                UIController.Instance.HungerSlider.transform.Find("Fill Area").Find("Fill")
                            .GetComponent<Image>().color = ConstValues.WHITEColor;
            }
        }
        /// <summary>
        /// Drains water by the same rule and thresholds as hunger.
        /// </summary>
        private void UpdateWaterSlider()
        {
            SprintIncreaserWater(ref WaterValueInMinute, _waterValueInMinuteDefault);
            WaterValue = Mathf.Clamp(WaterValue -= WaterValueInMinute, 0, 100);
            UIController.Instance.WaterSlider.value = WaterValue;

            if (WaterValue <= 10)
            {
                UIController.Instance.WaterSlider.transform.Find("Fill Area").Find("Fill")
                            .GetComponent<Image>().color = ConstValues.REDColor;
            }
            else
            {
                UIController.Instance.WaterSlider.transform.Find("Fill Area").Find("Fill")
                            .GetComponent<Image>().color = ConstValues.WHITEColor;
            }
        }

        /// <summary>
        /// Applies or lifts the two debuffs, based on the lower of hunger and water.
        /// </summary>
        private void SlidersDebuffers()
        {
            // At 10 or less on either stat, sprinting, jumping and the stamina meter are turned
            // off.
            if (HungerValue <= 10 || WaterValue <= 10)
            {
                if (!_isStaminaDebuffActive)
                {
                    FP.canSprint = false;
                    FP.canJump = false;
                    FP.drawStaminaMeter = false;
                    _isStaminaDebuffActive = true;
                }
            }


            // Both stats must reach 11 to lift the debuff. A value such as 10.5 matches neither
            // branch, so the current state is kept.
            if (HungerValue   >= 11 && 
                WaterValue    >= 11 &&
                _isStaminaDebuffActive)
            {
                FP.canSprint = true;
                FP.canJump = true;
                FP.drawStaminaMeter = true;
                _isStaminaDebuffActive = false;
            }
            
            
            // At 5 or less on either stat, walk speed is halved: a speed of 6 becomes 6 - 6/100*50
            // = 3.
            if (HungerValue <= 5 || WaterValue <= 5)
            {
                if (!_isLowDebuffActive)
                {
                    // Saves the speed just before halving it, so lifting the debuff restores
                    // exactly this value.
                    _playerWalkSpeedDefault  =  FP.walkSpeed;
                    FP.walkSpeed -= FP.walkSpeed / 100 * 50;
                    _isLowDebuffActive = true;
                }
            }


            // Both stats must reach 6. Values between 5 and 6 keep the slowdown as it is.
            if (HungerValue   >= 6 && 
                WaterValue    >= 6 &&
                _isLowDebuffActive)
            {
                FP.walkSpeed = _playerWalkSpeedDefault;
                _isLowDebuffActive = false;
            }
        }

        /// <summary>
        /// When the player is not sprinting, the rate is reset to defaultValue. On the first minute
        /// of a sprint, the rate is multiplied once by SprintHungerValueIncreaser, so 0.03 becomes
        /// 0.06. The flag stops later sprinting minutes from multiplying it again.
        /// </summary>
        private void SprintIncreaserHunger(ref float value, float defaultValue)
        {
            if (!FP.IsSprinting)
            {
                value = defaultValue;
                _isHungerSprintActive = false;
            }
            else
            {
                if (!_isHungerSprintActive)
                {
                    defaultValue = value;
                    value = value * SprintHungerValueIncreaser;
                    _isHungerSprintActive = true;
                }
            }
        }
        /// <summary>
        /// Applies the same rule to water, using SprintWaterValueIncreaser and its own flag.
        /// </summary>
        private void SprintIncreaserWater(ref float value, float defaultValue)
        {
            if (!FP.IsSprinting)
            {
                value = defaultValue;
                _isWaterSprintActive = false;
            }
            else
            {
                if (!_isWaterSprintActive)
                {
                    defaultValue = value;
                    value = value * SprintWaterValueIncreaser;
                    _isWaterSprintActive = true;
                }
            }
        }

        /// <summary>
        /// Reports whether the main light switch is on.
        /// </summary>
        public bool CheckLight()
        {
            if (MainSwitch.IsOn)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs at each new day and resets only the daily income and visitor counts.
        /// </summary>
        private void UpdateShopStats()
        {
            ShopIncomeDay = 0;

            ShopVisitorsDay = 0;
        }

        /// <summary>
        /// The spawning coroutines run on this component. Because of that, the else branch stops
        /// them, along with any other coroutine running on GameManager.
        /// </summary>
        public void TryToSpawnBuyers()
        {
            if (IsShopOpened && CashboxController != null && CashboxController.IsCashboxAvailable)
            {
                StartCoroutine(BuyersController.Instance.StartAutoSpawnBuyers());
                StartCoroutine(BuyersController.Instance.StartAutoSpawnThief());
            }
            else
            {
                StopAllCoroutines();
            }
        }

        /// <summary>
        /// Scans every teller, so the last match wins. With no match, the previously assigned
        /// teller is instantiated.
        /// </summary>
        public void GetTellerById(int ID)
        {
            foreach (TellerData tellerData in Tellers)
            {
                if (tellerData.TellerUniqID == ID)
                {
                    CashboxTeller = tellerData;
                }
            }

            CashboxController.InstantiateTeller(CashboxTeller);
        }

        #region commands

        /// <summary>
        /// [Command] makes this method callable from Quantum Console. Any nonzero value shows the
        /// FPS object.
        /// </summary>
        [Command]
        private void ShowFPSCommand(int value)
        {
            FPSGameObject.SetActive(value != 0);
        }

        /// <summary>
        /// Switches the language, then refreshes the stored "code (name)" string.
        /// </summary>
        [Command]
        private void ChangeLocalization(string locKey)
        {
            LocalizationManager.CurrentLanguageCode = locKey;
            CurrentLocalizationKey                = GetCurrentLocalizationString;
        }

        /// <summary>
        /// Sets the day in both this manager and the sky, reloads the time-of-day day events and
        /// shows the day-change UI.
        /// </summary>
        [Command]
        public void DayUpdate(int dayValue)
        {
            Day = dayValue;

            TODSky.Cycle.Day = dayValue;
            TODTime.LoadDayEvents();
            UIDayChangerController.Instance.Show();

            Debug.Log("Day Events Loaded");
        }

        /// <summary>
        /// Moves the sky clock to the given hour.
        /// </summary>
        [Command]
        private void HourUpdate(int hourValue)
        {
            TODSky.Cycle.Hour = hourValue;
        }

        [Command]
        private void TestEnvironmentMethod(bool value)
        {
            TestEnvironment.SetActive(value);
        }

        #endregion

        #region savingSystem

        /// <summary>
        /// Subscribed to OnDay, so the game saves at each new day. The method is also public for
        /// other callers.
        /// </summary>
        public void SaveGame()
        {
            NotificationController.Instance.ShowNotification("Notification04", 10f);

            SaveManager.SaveGame();
        }

        /// <summary>
        /// Console command that goes back through the loading scene.
        /// </summary>
        [Command]
        private void LoadGame()
        {
            LoaderManager.LoadLoadingScene();
        }
        #endregion
    }
}
