// Host-only: the core of the two game scenes, as their scene files would hold it (builder orders 0..9).
// Static Elements: the sky and day clock (TOD_Sky/TOD_Time), the shop with its 3D name sign and the
// upgrade objects (UpgradesController), the street lamps and lit windows (StreetLightController).
// Game Elements: GameManager, audio, the player (FirstPersonAIO) with the main camera, the HUD canvas
// (UIController, notifications, tasks, info popup, day banner, FPS counter), the console and the inactive
// test environment it shows, the crowd and buyers controllers and the bills app. Other builders find what
// they need in the static fields below.
using System.Linq;
using Game;
using Game.Data;
using Game.Data.Reviewer;
using Game.Data.Task;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // Static Elements
    public static TOD_Sky Sky;
    /// <summary>
    /// The day clock sits on the same "Sky Dome" object as the sky; both go to GameManager as
    /// TODTime and TODSky.
    /// </summary>
    public static TOD_Time Clock;
    public static Transform Shop;                 // "Shop": the building's root
    public static TextMeshPro ShopSign;           // "Shop/Sign/Name"
    public static UpgradesController Upgrades;    // "Shop/Upgrades"
    // Game Elements
    public static GameManager Game;               // "Game Manager"
    public static FirstPersonAIO Player;          // "Player"
    public static Camera PlayerCamera;            // "Player/Main Camera" (tag MainCamera)
    public static Transform GameCanvas;           // "Canvas"
    public static UIController HUD;               // on "Canvas"
    public static NotificationController Notifications; // "Notification Controller", cards under "Canvas/Notifications"
    public static TasksController Tasks;          // "Tasks Controller", UI "Canvas/Tasks"
    public static CrowdController Crowd;          // "Crowd"
    public static BuyersController Buyers;        // "Buyers"
    public static BillsApp Bills;                 // "Bills App"
    public static QuantumConsole QConsole;        // "Quantum Console"
    public static AudioController GameAudio;      // "Audio"

    /// <summary>
    /// Runs in the StaticElements group with order 0 and sets the static fields listed above for
    /// other builders.
    /// </summary>
    [SceneBuilder(StaticElements, 0)]
    static void BuildCoreStatic()
    {
        var sky = Kit.Obj("Sky Dome");
        Sky = sky.AddComponent<TOD_Sky>();
        // The sky's cycle starts at hour 8.
        Sky.Cycle.Hour = 8f;
        Clock = sky.AddComponent<TOD_Time>();

        Shop = Kit.Obj("Shop").transform;
        var sign = Kit.Obj("Sign", Shop);
        sign.transform.position = new Vector3(0f, 4f, 6f);
        // The 3D shop name is a TextMeshPro on "Shop/Sign/Name"; GameManager receives it as
        // ShopName3DText.
        ShopSign = Kit.Obj("Name", sign).AddComponent<TextMeshPro>();

        var up = Kit.Obj("Upgrades", Shop);
        var left = Kit.Obj("Area Left", up);
        var right = Kit.Obj("Area Right", up);
        // Each side area has its "Blocked" objects on and its "Garbage" off, and the CCTV,
        // turnstile and barker all start inactive.
        Upgrades = Kit.Add<UpgradesController>(up,
            ("areaLeftObjects", Kit.Obj("Blocked", left)), ("areaLeftGarbage", Kit.Obj("Garbage", left, false)),
            ("areaRightObjects", Kit.Obj("Blocked", right)), ("areaRightGarbage", Kit.Obj("Garbage", right, false)),
            ("cctv", Kit.Obj("CCTV", up, false)), ("turnstile", Kit.Obj("Turnstile", up, false)),
            ("barkerElephantObject", Kit.Obj("Barker", up, false)));

        var street = Kit.Obj("Street");
        // Two lamps and two windows are built, and the loop fills both arrays at the same index.
        var lamps = new StreetLampHook[2];
        var windows = new WindowLightHook[2];
        for (int i = 0; i < 2; i++)
        {
            var lamp = Kit.Obj("Lamp " + (i + 1), street);
            // Each lamp's renderer has two materials, Pole and then Lamp Glass; the windows have
            // three, Wall, Frame and Window Glass.
            lamp.AddComponent<MeshRenderer>().sharedMaterials = new[] { Kit.Mat("Pole"), Kit.Mat("Lamp Glass") };
            Kit.Obj("Light", lamp).AddComponent<Light>();
            lamps[i] = lamp.AddComponent<StreetLampHook>();
            var window = Kit.Obj("Window " + (i + 1), street);
            window.AddComponent<MeshRenderer>().sharedMaterials = new[] { Kit.Mat("Wall"), Kit.Mat("Frame"), Kit.Mat("Window Glass") };
            windows[i] = window.AddComponent<WindowLightHook>();
        }
        // StreetLightController gets both arrays of hooks.
        Kit.Add<StreetLightController>(street, ("StreetLampHooks", lamps), ("WindowLightHooks", windows));
    }

    /// <summary>
    /// Runs first in the GameElements group (order 0), so the computer builder at order 20 can use
    /// the fields set here.
    /// </summary>
    [SceneBuilder(GameElements, 0)]
    static void BuildCoreGame()
    {
        // The UI needs an EventSystem to send pointer and click events to buttons, toggles and
        // sliders.
        Kit.Obj("EventSystem").AddComponent<EventSystem>();
        Kit.Add<MouseController>(Kit.Obj("Mouse"),
            ("DefaultCursorTexture", Kit.Blank<Texture2D>("Cursor")), ("ClickableCursorTexture", Kit.Blank<Texture2D>("Cursor Hand")));
        Audio();
        // Reads back the "Audio" object that Audio() builds; if that object has no
        // AudioController, the next line throws.
        GameAudio = Kit.Find("Audio").GetComponent<AudioController>();
        GameAudio.OutsideAudioSource.clip = Kit.Blank<AudioClip>("Street");   // the street's sound, looping from the start
        GameAudio.OutsideAudioSource.loop = true;

        var player = Kit.Obj("Player");
        player.transform.position = new Vector3(0f, 1f, 0f);
        // The player's camera is a child of "Player"; the next line puts it 0.8 above the player's
        // origin.
        PlayerCamera = MainCamera("Main Camera", player.transform);
        PlayerCamera.transform.localPosition = new Vector3(0f, 0.8f, 0f);
        Player = Kit.Add<FirstPersonAIO>(player);

        QConsole = Kit.Obj("Quantum Console").AddComponent<QuantumConsole>();

        // ---------- the HUD ----------
        var canvas = Kit.Canvas().transform;
        // GameCanvas is the canvas that holds the HUD, the notifications, the tasks, the info
        // popup and the day banner.
        GameCanvas = canvas;
        var hud = Kit.UI("HUD", canvas).transform;
        // Each bar is a slider from 0 to 100 with a Fill image under a "Fill Area"; hunger and
        // water use it.
        Slider Bar(string name)
        {
            var s = Kit.Slider(name, hud, 0f, 100f, 100f);
            Kit.Img("Fill", Kit.UI("Fill Area", s.transform).transform);
            return s;
        }
        var shopClosed = Kit.UI("Shop Closed", canvas);
        Kit.Text("Text", shopClosed.transform, "The shop is closed");
        // The blocked-zone notice starts hidden, and UIController gets its CanvasGroup together
        // with its counter text.
        var blocked = Kit.UI("Blocked Zone", canvas, false);
        var blockedGroup = blocked.AddComponent<CanvasGroup>();
        Kit.Text("Text", blocked.transform, "Leave the area");
        var money = Kit.UI("Money Popup", canvas);
        Kit.Clip(money, "MoneyNotificationIN", 0.5f);
        Kit.Clip(money, "MoneyNotificationOUT", 0.5f);
        // The money popup's IN and OUT clips do not play on their own; the Animation is passed as
        // moneyNotificationAnim.
        money.GetComponent<Animation>().playAutomatically = false;
        var itemName = Kit.Text("Item Name", canvas);
        HUD = Kit.Add<UIController>(canvas.gameObject,
            ("gameVersionText", Kit.Text("Version", canvas)),
            ("moneyText", Kit.Text("Money", hud)), ("dayText", Kit.Text("Day", hud)), ("dayTimeText", Kit.Text("Time", hud)),
            ("hungerSlider", Bar("Hunger")), ("waterSlider", Bar("Water")),
            ("itemNameText", itemName), ("throwValueText", Kit.Text("Throw Value", canvas)),
            ("shopClosedGO", shopClosed.GetComponent<RectTransform>()),
            ("blockedZoneUIContent", blockedGroup), ("blockedTimeCounterText", Kit.Text("Counter", blocked.transform)),
            ("moneyNotificationText", Kit.Text("Text", money.transform)), ("moneyNotificationAnim", money.GetComponent<Animation>()));

        // The FPS text starts inactive and goes to GameManager as FPSGameObject.
        var fps = Kit.Text("FPS", canvas, "FPS", false).gameObject;

        // ---------- notifications ----------
        var notes = Kit.UI("Notifications", canvas).transform;
        // The notification card template has no parent; it becomes notificationPrefab, and the
        // copies go under "Notifications".
        var card = Kit.UI("Notification", null);
        card.AddComponent<Image>();
        card.AddComponent<LayoutElement>();
        card.AddComponent<AudioSource>();
        // The In clip ends with an "IgnoreLayoutFalse" event at 0.5, the clip's last moment.
        Kit.Clip(card, "Notification_In", 0.5f, (0.5f, "IgnoreLayoutFalse"));
        Kit.Clip(card, "Notification_Default", 0.1f);
        Kit.Clip(card, "Notification_Out", 0.5f);
        card.GetComponent<Animation>().playAutomatically = false;
        Kit.Add<NotificationCard>(card, ("notificationText", Kit.Text("Text", card.transform)), ("NotificationImage", Kit.Img("Icon", card.transform)));
        Notifications = Kit.Add<NotificationController>(Kit.Obj("Notification Controller"),
            ("notificationsData", Kit.Data<NotificationsData>("NotificationsData")),
            ("notificationParent", notes), ("notificationPrefab", Kit.Prefab(card)));

        // ---------- tasks ----------
        var tasks = Kit.UI("Tasks", canvas);
        tasks.AddComponent<AudioSource>();
        foreach (var clip in new[] { "TaskContentIN", "TaskContentOUT", "TaskContentSTART", "TaskContentHIDE" }) Kit.Clip(tasks, clip, 0.5f);
        tasks.GetComponent<Animation>().playAutomatically = false;
        var tasksData = Kit.Data<TasksData>("TasksData");
        // The first task in TasksData is the starting curTask, so an empty TasksList throws here.
        Tasks = Kit.Add<TasksController>(Kit.Obj("Tasks Controller"),
            ("tasksData", tasksData), ("curTask", tasksData.TasksList[0]), ("taskUIContent", tasks),
            ("taskText", Kit.Text("Task", tasks.transform)), ("taskHintText", Kit.Text("Hint", tasks.transform)),
            ("slider", Kit.Slider("Progress", tasks.transform, 0f, 1f)), ("sliderText", Kit.Text("Progress Text", tasks.transform)));

        // ---------- info popup ----------
        var info = Kit.UI("Info Popup", canvas, false);
        var scroll = Kit.UI("Scroll", info.transform).AddComponent<ScrollRect>();
        Kit.Add<InfoPopupController>(Kit.Obj("Info Popup Controller"),
            ("InfoData", Kit.Data<InfoData>("InfoData")), ("contentUIGO", info), ("scrollRect", scroll),
            ("image", Kit.Img("Image", info.transform)), ("headerText", Kit.Text("Header", scroll.transform)),
            ("descriptionText", Kit.Text("Description", scroll.transform)),
            ("tooltipGO", Kit.Text("Info Hint", canvas, "Press I for information", false).gameObject));

        // ---------- day banner ----------
        var banner = Kit.UI("Day Banner", canvas, false);
        // The day banner's clip lasts 5 seconds and is passed to UIDayChangerController as
        // animation.
        Kit.Clip(banner, "DayChange", 5f);
        banner.GetComponent<Animation>().playAutomatically = false;
        Kit.Add<UIDayChangerController>(Kit.Obj("Day Changer"),
            ("contentGO", banner), ("animation", banner.GetComponent<Animation>()),
            ("prevDayText", Kit.Text("Previous Day", banner.transform)), ("nextDayText", Kit.Text("Day", banner.transform)));

        // ---------- world controllers ----------
        Crowd = Kit.Obj("Crowd").AddComponent<CrowdController>();
        Buyers = Kit.Obj("Buyers").AddComponent<BuyersController>();
        // Bills must be built before GameManager, which receives it as BillsApp; the computer
        // builder later reuses its object.
        Bills = BuildBillsApp();

        var data = tasksData.TasksList;
        // Task9 to Task12 are taken from indexes 8 to 11, so TasksData needs at least 12 tasks;
        // the test environment is an inactive object at the root, and the game starts with 500
        // money.
        Game = Kit.Add<GameManager>(Kit.Obj("Game Manager"),
            ("InputData", Kit.Data<InputData>("InputData")), ("ItemsData", Kit.Data<ItemsData>("ItemsData")),
            ("ReviewerSystemData", Kit.Data<ReviewerSystemData>("ReviewerSystemData")),
            ("BillsApp", Bills), ("TODSky", Sky), ("TODTime", Clock), ("FPSGameObject", fps), ("FP", Player),
            ("ShopName3DText", ShopSign), ("QuantumConsole", QConsole), ("TestEnvironment", Kit.Obj("Test Environment", (Transform)null, false)),
            ("Tellers", new[] { "Tellers/Anna", "Tellers/Mike", "Tellers/Olga" }.Select(Kit.Data<TellerData>).ToArray()),
            ("Task9", data[8]), ("Task10", data[9]), ("Task11", data[10]), ("Task12", data[11]),
            ("IsFirstStart", true), ("Money", 500L));
    }

    // BillsApp with its tooltip, list, debt limit and attention notice; its window may be moved under
    // the computer's desktop by the computer's builder.
    static BillsApp BuildBillsApp()
    {
        // The app root has no parent; its inactive "Window" and "Icon Tooltip" are found by these
        // names when the computer builder reuses this object.
        var app = Kit.UI("Bills App", null);
        var window = Kit.UI("Window", app.transform, false).transform;
        var tip = Kit.UI("Icon Tooltip", app.transform, false);
        var attention = Kit.UI("Attention", window, false);
        Kit.Text("Text", attention.transform, "Pay your bills in time: unpaid bills expire and double.");

        // The bill-card template becomes billCardPrefab, and the cards are placed under "Bills"
        // inside the window.
        var card = Kit.UI("Bill Card", null);
        Kit.Add<BillCardInitializer>(card,
            ("cardCanvasGroup", card.AddComponent<CanvasGroup>()), ("invoiceText", Kit.Text("Invoice", card.transform)),
            ("headerText", Kit.Text("Header", card.transform)), ("costText", Kit.Text("Cost", card.transform)),
            ("daysLeftText", Kit.Text("Days Left", card.transform)), ("expiredText", Kit.Text("Expired", card.transform, "Expired")),
            ("payButton", Kit.Btn("Pay", card.transform, "Pay")));
        // The limit slider runs from 0 to 1, and the attention notice starts hidden with its OK
        // button passed along.
        return Kit.Add<BillsApp>(app,
            ("iconTooltip", tip), ("iconTooltipText", Kit.Text("Text", tip.transform)),
            ("billCardPrefab", Kit.Prefab(card)), ("billsParent", Kit.UI("Bills", window).transform),
            ("expiredIncoicesText", Kit.Text("Expired", window)), ("limitText", Kit.Text("Limit", window)),
            ("limitSlider", Kit.Slider("Limit Slider", window, 0f, 1f)),
            ("attentionContent", attention), ("attentionOKButton", Kit.Btn("OK", attention.transform, "OK")));
    }
}
