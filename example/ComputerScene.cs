// Host-only: the computer and its apps in `Game Elements`, as the scene file would hold them (builder
// orders 20..29): the computer on the shop's desk (ComputerInteraction, its info popup trigger), ComputerManager
// and ComputerController with the welcome screen, slider, desktop and power button; one CompAppOpener per
// app with its draggable window and the scene's UnityEvents; the apps (goods with cart and orders, bills,
// hire, my shop, reviews, painter, chests, upgrades) with their prefabs; the delivery zone; PaintController
// with the room materials. A card's Locked, Completed and Not Available overlays cover the card. A
// ComponentsLoadingManager wakes the app windows on load (as the scene's does) and puts them away again one
// fixed step later. Art is blank.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Game;
using Game.Data;
using Game.Data.Reviewer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Holds the ComputerManager added to the "Computer Manager" object in BuildComputer, so other
    /// builders can reach it once that builder has run.
    /// </summary>
    public static ComputerManager Computer;     // "Computer Manager"; the desk computer is "Computer"
    public static Transform ComputerUI;         // "Computer UI": welcome screen, desktop and the app windows
    public static DeliveryZoneHook DeliveryZone; // "Delivery Zone"
    public static PaintController Paint;        // "Paint Controller"

    /// <summary>
    /// Every window that Window builds is collected here, so BuildComputer can hand the whole set
    /// to the loading manager at its end.
    /// </summary>
    static readonly List<GameObject> appWindows = new List<GameObject>();

    /// <summary>
    /// Runs in the GameElements group with order 20, after BuildCoreGame (order 0) has set Game,
    /// Bills and the other core fields this builder reads.
    /// </summary>
    [SceneBuilder(GameElements, 20)]
    static void BuildComputer()
    {
        // The list is static and keeps its entries between builds; clearing it first keeps a
        // previous build's windows from getting listeners from this loading manager.
        appWindows.Clear();
        // ---------- the desk computer ----------
        var pc = Kit.Obj("Computer");
        // The desk position and the box size are scene values; the collider gives the computer a
        // shape in the "Interact" layer set just below.
        pc.transform.position = new Vector3(2f, 1.2f, 4f);
        pc.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.4f, 0.1f);
        pc.layer = LayerMask.NameToLayer("Interact");
        // The tuples name component fields and the values to put in them; here the computer shows
        // the name "Computer" and offers the Use button.
        Kit.Add<ComputerInteraction>(pc, ("itemName", "Computer"), ("interactionButtons", InteractionButtons.Use));
        Kit.Add<InfoPopupTrigger>(pc, ("InfoTheme", InfoTheme.Computer));

        // ---------- the screen ----------
        var canvas = Kit.Canvas("Computer UI");
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
        // Stored before the windows are built, because Window parents every new or reused window
        // under ComputerUI.
        ComputerUI = canvas.transform;
        var welcome = Kit.UI("Welcome", ComputerUI);
        welcome.AddComponent<CanvasGroup>();
        // The desktop is created inactive, and the Icons row under it holds one button for each
        // app.
        var desktop = Kit.UI("Desktop", ComputerUI, false);
        var icons = Kit.UI("Icons", desktop.transform).transform;

        var mgr = Kit.Obj("Computer Manager");
        // ComputerController gets the welcome screen with its 0..10 slider and the desktop with
        // its power button and time, day and money texts, so it can switch between the two
        // screens.
        var ctl = Kit.Add<ComputerController>(mgr,
            ("computerWelcomeScreen", welcome), ("shopNameText", Kit.Text("Shop Name", welcome.transform)),
            ("sliderWelcomeScreen", Kit.Slider("Slider", welcome.transform, 0f, 10f)),
            ("sfxAudioSource", mgr.AddComponent<AudioSource>()),
            ("computerMainScreen", desktop), ("computerPowerOFFButton", Kit.Btn("Power", desktop.transform, "Power off")),
            ("timeText", Kit.Text("Time", desktop.transform)), ("dayText", Kit.Text("Day", desktop.transform)),
            ("moneyText", Kit.Text("Money", desktop.transform)));
        // PlayerRay and Inventory come from shared static fields, so they must be set before order
        // 20; if they are not, null is stored in those fields.
        Computer = Kit.Add<ComputerManager>(mgr, ("computerUIContent", canvas.gameObject), ("computerController", ctl),
            ("playerController", PlayerRay), ("inventoryController", Inventory));

        // Each call below adds its window to appWindows and its icon to the Icons row, so the
        // icons appear in this order.
        GoodsAppWindow(icons);
        // BillsWindow reuses the object BuildBillsApp made, so Bills must already be set at this
        // point.
        BillsWindow(icons);
        HireWindow(icons);
        MyShopWindow(icons);
        ReviewerWindow(icons);
        PainterWindow(icons);
        ChestsWindow(icons);
        UpgradesWindow(icons);

        // The scene's loading manager: the windows wake (their Awake/OnEnable set the apps' instances) and
        // are put away after one fixed step.
        var loading = mgr.AddComponent<ComponentsLoadingManager>();
        // Fresh events are created so that only the listeners added here run, one pair per window.
        loading.OnEnableEvent = new UnityEngine.Events.UnityEvent();
        loading.OnDisableEvent = new UnityEngine.Events.UnityEvent();
        // A C# foreach declares a new variable on each pass, so every lambda keeps its own window
        // and does not share the last one.
        foreach (var w in appWindows)
        {
            // Enabling a window runs its Awake/OnEnable, which set the apps' instances; the
            // matching disable listener hides it again.
            loading.OnEnableEvent.AddListener(() => w.SetActive(true));
            loading.OnDisableEvent.AddListener(() => w.SetActive(false));
        }
    }

    // A draggable app window under the computer's canvas with its title and close button, and the desktop
    // icon whose CompAppOpener opens it. Windows are built inactive; the loading manager wakes them.
    static (GameObject window, CompAppOpener opener) Window(Transform icons, string name, string title, GameObject existing = null)
    {
        // With existing given, that object is reused as the window and no new UI object is
        // created.
        var w = existing ?? Kit.UI(name, ComputerUI);
        // Passing false keeps the object's local layout values instead of its world position, so
        // the size and position set below apply relative to the computer canvas.
        if (existing != null) w.transform.SetParent(ComputerUI, false);
        // A window keeps its own place (where it is dragged): it opens on the screen's left, clear of the desktop.
        ((RectTransform)w.transform).sizeDelta = new Vector2(1000, 700);
        ((RectTransform)w.transform).anchoredPosition = new Vector2(-460, 0);
        // With ignoreLayout set, a layout group on the parent does not move or size the window, so
        // the size and anchoredPosition above stay in effect.
        w.AddComponent<LayoutElement>().ignoreLayout = true;
        Kit.Text("Title", w.transform, title);
        var close = Kit.Btn("Close", w.transform, "X");
        w.AddComponent<CompDragWindow>();
        // Windows start hidden, and the loading manager's listeners from BuildComputer switch them
        // on and off.
        w.SetActive(false);
        appWindows.Add(w);
        // The icon drops " App" from the name, so "Bills App" gets an icon called "Bills";
        // BillsWindow finds that icon by this name.
        var icon = Kit.Btn(name.Replace(" App", ""), icons, title);
        var opener = Kit.Add<CompAppOpener>(icon.gameObject, ("appWindow", w), ("openButton", icon), ("closeButton", close));
        // New events are set here so that the callers can call AddListener on OnAppOpened and
        // OnAppClosed without a null check.
        opener.OnAppOpened = new UnityEngine.Events.UnityEvent();
        opener.OnAppClosed = new UnityEngine.Events.UnityEvent();
        return (w, opener);
    }

    /// <summary>
    /// Finds a child called "Text" under the button; if the button has no such child, Find returns
    /// null and GetComponent throws.
    /// </summary>
    static TextMeshProUGUI Label(Component button) => button.transform.Find("Text").GetComponent<TextMeshProUGUI>();

    static Image[] Stars(Transform parent)
    {
        var s = Kit.UI("Stars", parent).transform;
        // Builds five images, "Star 1" to "Star 5", under one "Stars" object and returns them in
        // that order, so index 0 is the first star.
        return Enumerable.Range(1, 5).Select(i => Kit.Img("Star " + i, s, "Star")).ToArray();
    }

    /// <summary>
    /// Reads name.json from Kit.DataDir; a missing file throws, and AsObject throws when the root
    /// of the JSON is not an object.
    /// </summary>
    static JsonObject DataJson(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(Kit.DataDir, name + ".json"))).AsObject();

    // ---------- goods ----------

    static void GoodsAppWindow(Transform icons)
    {
        // The opener is kept so that opening the window can call GoodsApp.OnAppEnabled further
        // down.
        var (w, opener) = Window(icons, "Goods App", "Goods");
        var t = w.transform;
        var welcome = Kit.UI("Welcome", t);
        Kit.Text("Text", welcome.transform, "What do you want to buy?");
        var tabs = Kit.UI("Tabs", t).transform;
        // Goods and Furniture start inactive; the welcome page's Goods and Furniture buttons are
        // handed to GoodsApp together with these two contents.
        var goods = Kit.UI("Goods", t, false).transform;
        var furniture = Kit.UI("Furniture", t, false).transform;
        // Builds a button with the given label and adds a GoodsAppCategoryChanger that holds its
        // category and its own button.
        GoodsAppCategoryChanger Tab(string label, Transform parent, GoodsCategory c)
        {
            var b = Kit.Btn(label, parent, label);
            return Kit.Add<GoodsAppCategoryChanger>(b.gameObject, ("CurCategory", c), ("Button", b));
        }
        // The Cart and Orders tabs are kept because their labels are passed on as tabCartText and
        // ordersTabText.
        var cartTab = Tab("Cart", tabs, GoodsCategory.Cart);
        var ordersTab = Tab("Orders", tabs, GoodsCategory.Orders);
        Tab("Monitors", goods, GoodsCategory.Monitors);
        Tab("Trade Racks", furniture, GoodsCategory.TradeRacks);
        // The cards' parent is nested as Catalog/Viewport/Cards, and GoodsApp receives only the
        // innermost Cards object as categoriesParent.
        var cards = Kit.UI("Cards", Kit.UI("Viewport", Kit.UI("Catalog", t).transform).transform).transform;

        // the goods card
        var card = Kit.UI("Goods Card", null);
        var cardStars = Stars(card.transform);
        Kit.Add<GoodsCardInitializer>(card,
            ("productNameText", Kit.Text("Name", card.transform)), ("productPrice", Kit.Text("Price", card.transform)),
            ("productShelfType", Kit.Text("Shelf Type", card.transform)), ("productImage", Kit.Img("Image", card.transform)),
            ("buyButton", Kit.Btn("Buy", card.transform, "Add to cart")),
            ("lockedGO", Kit.Cover(Kit.Text("Locked", card.transform, "Locked: a higher rating is needed", false).gameObject)),
            ("starsImages", cardStars));

        // the cart
        var cart = Kit.UI("Cart", t, false).transform;
        // The cart-line template shows a product's name, price and image and has a Remove button;
        // it becomes shoppingCartPrefab.
        var line = Kit.UI("Cart Line", null);
        Kit.Add<GoodsCartProductInitializer>(line,
            ("itemNameText", Kit.Text("Name", line.transform)), ("itemPriceText", Kit.Text("Price", line.transform)),
            ("deleteButton", Kit.Btn("Remove", line.transform, "Remove")), ("itemImage", Kit.Img("Image", line.transform)));
        var shipping = Kit.UI("Shipping", cart);
        // Putting all three toggles in one ToggleGroup lets only one shipping method be on at a
        // time.
        var group = shipping.AddComponent<ToggleGroup>();
        // Builds "Method 1" to "Method 3"; only i == 1 starts on, so the first method is the
        // default choice.
        var methods = Enumerable.Range(1, 3).Select(i =>
        {
            var tg = Kit.Toggle("Method " + i, shipping.transform, i == 1);
            tg.group = group;
            return new ShippingMethodStruct
            {
                MethodToggle = tg, MethodNameText = Kit.Text("Name", tg.transform), MethodPriceText = Kit.Text("Price", tg.transform)
            };
        }).ToArray();
        var summary = Kit.UI("Summary", cart).transform;
        // GoodsAppCart is put on the window itself, and GoodsApp gets the same window object as
        // goodsAppCart.
        Kit.Add<GoodsAppCart>(w,
            ("tabCartText", Label(cartTab)),
            ("shoppingCartText", Kit.Text("Header", cart)), ("shoppingCartParent", Kit.UI("Lines", cart).transform),
            ("shoppingCartPrefab", Kit.Prefab(line)),
            ("shippingMethodsData", Kit.Data<ShippingMethodsData>("ShippingMethodsData")), ("shippingMethods", methods),
            ("goodsAmountText", Kit.Text("Amount", summary)), ("shippingMethodText", Kit.Text("Method", summary)),
            ("goodsPriceText", Kit.Text("Goods Price", summary)), ("shippingPriceText", Kit.Text("Shipping Price", summary)),
            ("totalPriceText", Kit.Text("Total", summary)), ("purchaseButton", Kit.Btn("Purchase", cart, "Purchase")));

        // the orders
        var orders = Kit.UI("Orders", t, false).transform;
        // The order template carries one sprite for orders still on their way and one for
        // delivered orders; it becomes orderPrefab.
        var order = Kit.UI("Order", null);
        Kit.Add<GoodsAppOrderInitializer>(order,
            ("image", Kit.Img("Image", order.transform)), ("orderText", Kit.Text("Order", order.transform)),
            ("orderPrice", Kit.Text("Price", order.transform)), ("deliveryStatusText", Kit.Text("Status", order.transform)),
            ("orderPurchaseDayText", Kit.Text("Day", order.transform)),
            ("orderInProcessSprite", Kit.Blank<Sprite>("Order Shipping")), ("orderDeliveredSprite", Kit.Blank<Sprite>("Order Delivered")));
        Kit.Add<GoodsAppOrders>(w,
            ("ordersTabText", Label(ordersTab)),
            ("deliveringHeaderText", Kit.Text("Header", orders)), ("ordersParent", Kit.UI("List", orders).transform),
            ("orderPrefab", Kit.Prefab(order)));

        // the delivery zone in front of the shop
        var zone = Kit.Obj("Delivery Zone");
        // The delivery zone sits in front of the shop, and GoodsApp receives its transform as
        // deliveryZoneTransform.
        zone.transform.position = new Vector3(0f, 0.5f, 10f);
        // SizeOfZone has a y of 0, so the zone spans only x and z, 3 by 3.
        DeliveryZone = Kit.Add<DeliveryZoneHook>(zone, ("SizeOfZone", new Vector3(3f, 0f, 3f)));

        var app = Kit.Add<GoodsApp>(w,
            ("welcomeContent", welcome), ("wGoodsButton", Kit.Btn("Goods", welcome.transform, "Goods")),
            ("wFurnitureButton", Kit.Btn("Furniture", welcome.transform, "Furniture")),
            ("goodsContent", goods.gameObject), ("furnitureContent", furniture.gameObject),
            ("goodsCardPrefab", Kit.Prefab(card)), ("cartContentGO", cart.gameObject), ("ordersContentGO", orders.gameObject),
            ("categoriesParent", cards), ("deliveryZoneTransform", zone.transform), ("goodsAppCart", w));
        // The GoodsApp.json values are filled in after the references above are already set on the
        // component.
        Kit.Fill(app, DataJson("GoodsApp"));
        // Opening the Goods window calls OnAppEnabled each time.
        opener.OnAppOpened.AddListener(app.OnAppEnabled);
        Hook(w, 6);
    }

    // ---------- bills (BillsApp is the core's; its object becomes this window) ----------

    static void BillsWindow(Transform icons)
    {
        // Passing Bills.gameObject makes the core's BillsApp object the window, so its content
        // stays in place and only the frame, title, drag and icon are added.
        var (w, opener) = Window(icons, "Bills App", "Bills", Bills.gameObject);
        // BuildBillsApp creates "Window" inactive; it is switched on here because the outer
        // window's active state now decides whether it shows.
        w.transform.Find("Window").gameObject.SetActive(true);
        // The tooltip moves under the desktop icon; the name "Bills" comes from Window removing "
        // App" from "Bills App".
        w.transform.Find("Icon Tooltip").SetParent(icons.Find("Bills"), false);
        // Each time the window opens, LoadExpiredInfo runs.
        opener.OnAppOpened.AddListener(Bills.LoadExpiredInfo);
    }

    // ---------- hire ----------

    static void HireWindow(Transform icons)
    {
        // No handler is added when this window opens, so the opener is discarded.
        var (w, _) = Window(icons, "Hire App", "Hire");
        var cards = Kit.UI("Cards", w.transform).transform;
        // There is one card for each teller in Game.Tellers, which BuildCoreGame fills from three
        // teller data assets; each card object is named after TellerName.
        foreach (var teller in Game.Tellers)
        {
            var c = Kit.UI(teller.TellerName, cards);
            Kit.Add<HireCardInitializer>(c, ("tellerData", teller),
                ("workerImage", Kit.Img("Photo", c.transform)), ("wNameAndYearsText", Kit.Text("Name", c.transform)),
                ("wSalaryText", Kit.Text("Salary", c.transform)), ("wSpeedText", Kit.Text("Speed", c.transform)),
                ("hireButton", Kit.Btn("Hire", c.transform, "Hire")),
                ("hireColor", new Color(0.15f, 0.68f, 0.38f)), ("fireColor", new Color(0.75f, 0.22f, 0.17f)));
        }
        // HireApp gets its own list copy of the same teller data that the cards show.
        Kit.Add<HireApp>(w, ("TellerData", Game.Tellers.ToList()));
    }

    // ---------- my shop ----------

    static void MyShopWindow(Transform icons)
    {
        var (w, opener) = Window(icons, "My Shop App", "My shop");
        var t = w.transform;
        // The Teller object holds the photo, name, salary and speed; "No Teller" is handed over
        // next to it as tellerEmptyUIGO.
        var teller = Kit.UI("Teller", t);
        var app = Kit.Add<MyShopApp>(w,
            ("shopNameText", Kit.Text("Shop Name", t)),
            ("openedUIGO", Kit.Text("Opened", t, "Open").gameObject), ("closedUIGO", Kit.Text("Closed", t, "Closed").gameObject),
            ("cashboxValueText", Kit.Text("Cashbox", t)), ("withdrawMoneyButton", Kit.Btn("Withdraw", t, "Withdraw")),
            ("incomeDayText", Kit.Text("Income Today", t)), ("incomeAllText", Kit.Text("Income All", t)),
            ("visitorsDayText", Kit.Text("Visitors Today", t)), ("visitorsAllText", Kit.Text("Visitors All", t)),
            ("tellerContentGO", teller), ("tellerEmptyUIGO", Kit.Text("No Teller", t, "No teller hired").gameObject),
            ("tellerImage", Kit.Img("Photo", teller.transform)), ("tellerNameText", Kit.Text("Name", teller.transform)),
            ("tellerSalaryText", Kit.Text("Salary", teller.transform)), ("tellerSpeedText", Kit.Text("Speed", teller.transform)));
        // InitApp runs every time the window opens.
        opener.OnAppOpened.AddListener(app.InitApp);
    }

    // ---------- reviews ----------

    static void ReviewerWindow(Transform icons)
    {
        var (w, opener) = Window(icons, "Reviewer App", "Reviews");
        var t = w.transform;
        // The review template becomes reviewPrefab; each copy shows a name, the text and a value.
        var review = Kit.UI("Review", null);
        Kit.Add<ReviewCard>(review, ("ReviewerNameText", Kit.Text("Name", review.transform)),
            ("ReviewContentText", Kit.Text("Text", review.transform)), ("ReviewValueText", Kit.Text("Value", review.transform)));
        // Stars returns five images in order, and indexes 0 to 4 are passed on as the first to
        // fifth star.
        var stars = Stars(t);
        var app = Kit.Add<ReviewerApp>(w,
            ("reviewerSystemData", Game.ReviewerSystemData),
            ("positiveReviewsData", Kit.Data<ReviewsData>("Reviews/Positive")), ("negativeReviewsData", Kit.Data<ReviewsData>("Reviews/Negative")),
            ("positiveColor", new Color(0.15f, 0.68f, 0.38f)), ("negativeColor", new Color(0.75f, 0.22f, 0.17f)),
            ("reviewPrefab", Kit.Prefab(review)), ("reviewsParent", Kit.UI("Reviews", t).transform),
            ("ratingText", Kit.Text("Rating", t)), ("emptyText", Kit.Text("Empty", t, "No reviews yet", false)),
            ("firstStarImage", stars[0]), ("secondStarImage", stars[1]), ("thirdStarImage", stars[2]),
            ("fourthStarImage", stars[3]), ("fifthStarImage", stars[4]));
        // GameManager keeps a reference to this ReviewerApp.
        Game.ReviewerApp = app;
        // OnAppEnabled runs when the window opens and OnAppDisabled when it closes.
        opener.OnAppOpened.AddListener(app.OnAppEnabled);
        opener.OnAppClosed.AddListener(app.OnAppDisabled);
    }

    // ---------- painter ----------

    static void PainterWindow(Transform icons)
    {
        var (w, _) = Window(icons, "Painter App", "Shop painter");
        var t = w.transform;
        var rooms = Kit.UI("Rooms", t).transform;
        // Each room button gets an inactive "Blocked" overlay, which is returned through blocked.
        Button Room(string name, out GameObject blocked)
        {
            var b = Kit.Btn(name, rooms, name);
            blocked = Kit.Text("Blocked", b.transform, "Buy this area first", false).gameObject;
            return b;
        }
        // The colour panel starts inactive; ShopPainterApp gets it as layoutCustomizationContent,
        // with the room buttons as layoutContent.
        var colours = Kit.UI("Colours", t, false).transform;
        var header = Kit.Text("Room", colours);
        var back = Kit.Btn("Back", colours, "Back");
        var cards = Kit.UI("Cards", colours).transform;

        var pcGo = Kit.Obj("Paint Controller");
        Paint = pcGo.AddComponent<PaintController>();
        // Fill runs before the loop below reads Paint.WallColors, so the colour cards come from
        // PaintController.json.
        Kit.Fill(Paint, DataJson("PaintController"));
        var walls = Kit.Obj("Walls", pcGo);
        // Makes one material per room and puts it on a MeshRenderer under "Walls"; the same
        // material is then passed to PaintController.
        Material Room3D(string name)
        {
            var m = Kit.Mat(name + " Walls");
            Kit.Obj(name, walls).AddComponent<MeshRenderer>().sharedMaterial = m;
            return m;
        }
        Kit.Set(Paint, ("WareHouseMaterial", Room3D("Warehouse")), ("MainRoomMaterial", Room3D("Main Room")),
            ("LeftRoomMaterial", Room3D("Left Room")), ("RightRoomMaterial", Room3D("Right Room")));
        // Builds one card for each wall colour and stores the card's hook back on that colour
        // entry, so PaintController can reach each card through its colour.
        foreach (var colour in Paint.WallColors)
        {
            var c = Kit.UI("Colour " + colour.ID, cards);
            var stars = Stars(c.transform);
            colour.ColorCardHook = Kit.Add<ColorCardHook>(c, ("ID", colour.ID),
                ("colorPreviewImage", Kit.Img("Preview", c.transform)), ("priceText", Kit.Text("Price", c.transform)),
                ("paintButton", Kit.Btn("Paint", c.transform, "Paint")),
                ("lockedGO", Kit.Cover(Kit.Text("Locked", c.transform, "Locked: a higher rating is needed", false).gameObject)),
                ("starsImages", stars));
        }

        // Only the left and right rooms keep their Blocked overlays; the warehouse and main room
        // overlays are created but thrown away through out _.
        Kit.Add<ShopPainterApp>(w,
            ("warehouseButton", Room("Warehouse", out _)), ("mainRoomButton", Room("Main Room", out _)),
            ("leftRoomButton", Room("Left Room", out var bl)), ("rightRoomButton", Room("Right Room", out var br)),
            ("blockedLeftRoom", bl), ("blockedRightRoom", br), ("backButton", back),
            ("layoutContent", rooms.gameObject), ("layoutCustomizationContent", colours.gameObject), ("roomHeaderText", header));
    }

    // ---------- chests ----------

    static void ChestsWindow(Transform icons)
    {
        var (w, _) = Window(icons, "Chests App", "Chests");
        var t = w.transform;
        var bets = Kit.UI("Bets", t).transform;
        var chests = Kit.UI("Chests", t).transform;
        // The fields are gathered in a list because the bet and chest field names are built in the
        // loops below.
        var fields = new List<(string, object)>
        {
            ("winsAmountText", Kit.Text("Wins", t)), ("losesAmountText", Kit.Text("Loses", t)),
            ("amountOfWinText", Kit.Text("Win Amount", t)), ("gameStatusText", Kit.Text("Status", t)),
            ("waitingContent", Kit.Text("Waiting", t, "Place a bet to play").gameObject),
            ("closedChestIcon", Kit.Blank<Sprite>("Chest Closed")), ("openedEmptyChestIcon", Kit.Blank<Sprite>("Chest Empty")),
            ("openedWinChestIcon", Kit.Blank<Sprite>("Chest Win"))
        };
        // Adds bet25Button, bet50Button, bet150Button and bet300Button; for example, 25 gives a
        // button labelled "25 $".
        foreach (var bet in new[] { 25, 50, 150, 300 }) fields.Add(($"bet{bet}Button", Kit.Btn("Bet " + bet, bets, bet + " $")));
        for (int i = 1; i <= 6; i++)
        {
            // Adds chest1Button to chest6Button, each showing the closed-chest sprite.
            var b = Kit.Btn("Chest " + i, chests, "Chest " + i);
            b.GetComponent<Image>().sprite = Kit.Blank<Sprite>("Chest Closed");
            b.enabled = false;   // the chests take a pick only after the shuffle
            fields.Add(($"chest{i}Button", b));
        }
        // ChestsApp is added after the list is complete, so all fields are set in one call.
        Kit.Add<ChestsApp>(w, fields.ToArray());
        // The shuffle clip; its last event lets the player pick a chest.
        Kit.Clip(w, "ChestsShuffle", 1.5f, (1.5f, nameof(ChestsApp.PlayingState)));
        // The shuffle does not play on its own; it has to be started through the Animation
        // component.
        w.GetComponent<Animation>().playAutomatically = false;
    }

    // ---------- upgrades ----------

    static void UpgradesWindow(Transform icons)
    {
        var (w, _) = Window(icons, "Upgrades App", "Upgrades");
        // ImprovementsApp is added with no fields set here.
        w.AddComponent<ImprovementsApp>();
        var cards = Kit.UI("Cards", w.transform).transform;
        // The names come from the "Upgrades" array in UpgradesApp.json; each name is also used as
        // the path of an UpgradeData asset.
        foreach (var name in DataJson("UpgradesApp")["Upgrades"].AsArray().Select(n => n.GetValue<string>()))
        {
            var data = Kit.Data<UpgradeData>(name);
            // The card is named after the last part of the path, so "A/B" gives a card called "B".
            var c = Kit.UI(Path.GetFileName(name), cards);
            // The Buy button starts with no text; its label is handed over as buttonUpgradePrice.
            var buy = Kit.Btn("Buy", c.transform, "");
            Kit.Add<UpgradeCardHook>(c, ("upgradeData", data),
                ("cardImage", Kit.Img("Image", c.transform)), ("upgradeHeaderText", Kit.Text("Header", c.transform)),
                ("upgradeDescriptionText", Kit.Text("Description", c.transform)), ("upgradeButton", buy),
                ("buttonUpgradePrice", Label(buy)),
                ("completedContentGO", Kit.Cover(Kit.Text("Completed", c.transform, "Bought", false).gameObject)),
                ("notAvailableContentGO", Kit.Cover(Kit.Text("Not Available", c.transform, "Needs the previous upgrade", false).gameObject)));
        }
    }
}
