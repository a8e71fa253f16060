// Host-only: the player's interactions, inventory and placing (Game Elements builders 10..19), as the
// scene file would hold them. On the player: PlayerController (ray from "Main Camera/Ray", mask
// "Interact"), PlayerDoorOpener, a trigger body (tag Player), the broom with its sweep clip and the throw
// position. On the canvas: crosshair, interaction hints, inventory slots, trash meter. In the world
// ("Interior", "Yard"): electric box, cashbox (broken/repaired), light switch with lamps and LightDetector,
// doors, shelf, boxes, product display, garbage, dirt, day skip, vending machine, blocked zone, dumpster,
// floor; with their buyer points, info popup triggers and task hooks. The items' prefabs (ES3Prefab ids
// 5001..) are set on data/Items here. Art is blank.
using System.Linq;
using Game;
using Game.Data.Task;
using Game.ItemsManager;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// These are assigned by the builders below and overwritten on each build, for use by later
    /// builders and by callers.
    /// </summary>
    public static PlayerController PlayerRay;      // on "Player"
    public static InventoryController Inventory;   // "Canvas/Inventory"
    public static BuildSystem Builder;             // "Build System" (with BuildManager)
    public static CrosshairController Crosshair;   // "Canvas/Crosshair"
    public static ElectricBoxHook ElectricBox;     // "Interior/Electric Box"
    /// <summary>
    /// This holds the repair hook on the broken model, not the cashbox's CashboxController.
    /// </summary>
    public static CashboxRepairHook Cashbox;       // on "Interior/Cashbox/Broken" (the cashbox has CashboxController and "Repaired")
    public static LightSwitchController LightSwitch; // "Interior/Light Switch"
    public static ShelfController Shelf;           // "Interior/Shelf"
    public static MessController Mess;             // "Mess Controller"

    /// <summary>
    /// Makes a box-collider object at a world position on the given layer. A trigger gets no
    /// renderer, so trigger volumes stay invisible.
    /// </summary>
    static GameObject Thing(string name, Transform parent, Vector3 pos, Vector3 size, string layer = "Interact", bool trigger = false)
    {
        var go = Kit.Obj(name, parent);
        go.transform.position = pos;
        Kit.Box(go, Vector3.zero, size, trigger);
        go.layer = LayerMask.NameToLayer(layer);
        if (!trigger) go.AddComponent<MeshRenderer>().sharedMaterial = Kit.Mat(name);
        return go;
    }

    /// <summary>
    /// Adds a Rigidbody to the object and hands the object back for chaining.
    /// </summary>
    static GameObject Body(GameObject go, bool kinematic = false)
    {
        go.AddComponent<Rigidbody>().isKinematic = kinematic;
        return go;
    }

    /// <summary>
    /// Objects built from the same thing share an id. Every box, for example, uses 5001.
    /// </summary>
    static GameObject PrefabId(GameObject go, long id) { go.AddComponent<ES3Internal.ES3Prefab>().prefabId = id; return go; }

    // The task (01..12) the object's interaction completes.
    static GameObject Hook(GameObject go, int task)
    {
        // Task numbers are 1-based, so task 1 is TasksList[0]. Each interaction adds a progress of
        // 1.
        Kit.Add<TaskImplementationHook>(go, ("TaskData", Kit.Data<TasksData>("TasksData").TasksList[task - 1]), ("TaskProgressValue", 1));
        return go;
    }

    /// <summary>
    /// Uses Player, PlayerCamera, GameCanvas and HUD, which must already be set when this builder
    /// runs.
    /// </summary>
    [SceneBuilder(GameElements, 10)]
    static void BuildInteractPlayer()
    {
        var player = Player.gameObject;
        player.tag = "Player";
        // The player's body is kinematic with gravity off, so it never falls. It still gives
        // trigger volumes a rigidbody to notice.
        player.AddComponent<BoxCollider>().size = new Vector3(0.6f, 2f, 0.6f);
        Body(player, true).GetComponent<Rigidbody>().useGravity = false;
        var cam = PlayerCamera.transform;
        // The ray's start is a child of the camera, so it moves and turns with the view.
        var ray = Kit.Obj("Ray", cam);
        // The ray reaches 3 units and only hits the Default and Interact layers. Triggers on
        // "Ignore Raycast", the shelf board on "Shelf" and the floor on "Floor" are not hit.
        PlayerRay = Kit.Add<PlayerController>(player, ("rayPosition", ray.transform), ("rayDistance", 3f),
            ("rayLayerMask", (LayerMask)LayerMask.GetMask("Default", "Interact")));
        player.AddComponent<PlayerDoorOpener>();
        var throwPos = Kit.Obj("Throw Position", cam);
        // Thrown items start 0.6 in front of the camera.
        throwPos.transform.localPosition = new Vector3(0f, 0f, 0.6f);

        // The broom: its clip plays when MessUIController shows it; the events sweep and then hide it.
        var broom = Kit.Obj("Broom", cam);
        Kit.Add<BroomEventsReciver>(broom);
        // The clip lasts one second: the sweep event fires at 0.5 seconds and the end event at 1
        // second.
        var sweep = Kit.Clip(broom, "Sweep", 1f, (0.5f, nameof(BroomEventsReciver.OnBroomSweepCall)), (1f, nameof(BroomEventsReciver.OnBroomAnimationEndedCall)));
        broom.GetComponent<Animation>().clip = sweep;

        var build = Kit.Obj("Build System");
        Builder = build.AddComponent<BuildSystem>();
        Kit.Add<BuildManager>(build, ("buildSystem", Builder));

        // ---------- HUD: crosshair, hints, inventory, trash meter ----------
        var canvas = GameCanvas;
        var cross = Kit.Img("Crosshair", canvas);
        // The crosshair's progress image starts disabled.
        Kit.Img("Progress", cross.transform).enabled = false;
        Crosshair = Kit.Add<CrosshairController>(cross.gameObject, ("TimeToWait", 1f));

        var hints = Kit.UI("Hints", canvas).transform;
        var keys = Game.InputData;
        // One hint per InteractionButtons value, named after it, each with a label, a key text and
        // an empty second key text.
        GameObject Hint(InteractionButtons b, string label = "", string key = "")
        {
            var h = Kit.UI(b.ToString(), hints);
            Kit.Add<InteractionButtonInitializer>(h, ("interactionButton", b), ("interactionButtonText", Kit.Text("Label", h.transform, label)),
                ("buttonText", Kit.Text("Key", h.transform, key)), ("buttonTextAdditional", Kit.Text("Key 2", h.transform)));
            return h;
        }
        // Only Place and Purchase get key texts, ItemPlace and Interaction, and only Purchase has
        // a label.
        Kit.Add<InteractionButtonController>(hints.gameObject,
            ("tooltipUseGO", Hint(InteractionButtons.Use)), ("tooltipTakeGO", Hint(InteractionButtons.Take)),
            ("tooltipPlaceGO", Hint(InteractionButtons.Place, "", keys.ItemPlace.ToString())), ("tooltipRotateGO", Hint(InteractionButtons.Rotate)),
            ("tooltipPurchaseGO", Hint(InteractionButtons.Purchase, "Buy", keys.Interaction.ToString())),
            ("tooltipCancelGO", Hint(InteractionButtons.Cancel)), ("tooltipThrowGO", Hint(InteractionButtons.Throw)),
            ("tooltipCleanGO", Hint(InteractionButtons.Clean)), ("tooltipClearGO", Hint(InteractionButtons.Clear)),
            ("tooltipRepairGO", Hint(InteractionButtons.Repair)), ("tooltipEatGO", Hint(InteractionButtons.Eat)),
            ("tooltipReplenishGO", Hint(InteractionButtons.Replenish)));

        var inv = Kit.UI("Inventory", canvas);
        // Each slot's border is a button, so slots react to hover and click, with its item icon as
        // a child.
        InventorySlot Slot(int n)
        {
            var border = Kit.Btn("Slot " + n, inv.transform);
            border.gameObject.AddComponent<MouseTrigger>();      // the hand cursor over it
            border.gameObject.AddComponent<UIButtonTriggers>();  // its scale on hover/click
            return new InventorySlot { InventoryBorder = border.GetComponent<Image>(), InventoryImage = Kit.Img("Icon", border.transform, null, false) };
        }
        // The selected slot's border is opaque gold; the others are semi-transparent white.
        Inventory = Kit.Add<InventoryController>(inv, ("InventorySlotFirst", Slot(1)), ("InventorySlotSecond", Slot(2)), ("InventorySlotThird", Slot(3)),
            ("selectedSlotBorderColor", new Color32(255, 200, 0, 255)), ("deselectedSlotBorderColor", new Color32(255, 255, 255, 120)),
            ("ThrowPosition", throwPos.transform));
        // Passing false keeps the throw meter's local position and scale under its new parent.
        HUD.ThrowValue.transform.SetParent(Kit.UI("Throw", canvas, false).transform, false);

        var mess = Kit.UI("Mess", canvas);
        // broomGO is the broom under the camera, so the trash meter drives the sweep animation.
        Kit.Add<MessUIController>(mess, ("TrashFillImage", Kit.Img("Trash", mess.transform)), ("BroomImage", Kit.Img("Broom", mess.transform)),
            ("broomGO", broom));
    }

    /// <summary>
    /// Runs after the player builder and before BuildInterior, which reads the prefabs assigned
    /// here.
    /// </summary>
    [SceneBuilder(GameElements, 11)]
    static void BuildInteractItems()
    {
        var good = Kit.Mat("Preview Good"); var bad = Kit.Mat("Preview Bad");
        GameObject Preview(string name, GameObject prefab, string layer)
        {
            // The preview copies the size of the prefab's root BoxCollider and sits on Default.
            // LayerToPlace is "Floor" for furniture and "Shelf" for goods.
            var p = Thing(name + " Preview", null, Vector3.zero, prefab.GetComponent<BoxCollider>().size, "Default");
            Kit.Add<Preview>(p, ("Prefab", prefab), ("GoodMat", good), ("BadMat", bad), ("LayerToPlace", layer));
            return Kit.Prefab(p);
        }
        // A single box prefab with id 5001 carries every furniture and goods item.
        var box = PrefabId(Body(Thing("Box", null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f))), 5001);
        Kit.Add<BoxHook>(box, ("interactionButtons", InteractionButtons.Take));
        Kit.Prefab(Hook(box, 7));

        // Ids start at 5002 and go up in the order of ItemsData.Items, so reordering the items
        // changes the ids.
        long id = 5002;
        foreach (var item in Game.ItemsData.Items)
        {
            GameObject prefab;
            if (item.Type == ItemType.Furniture)
            {
                // Any furniture other than Shelf and Cashbox is built as a vending machine.
                prefab = item.Name == "Shelf" ? BuildShelf(null, Vector3.zero)
                    : item.Name == "Cashbox" ? BuildCashbox(Thing("Cashbox", null, Vector3.zero, new Vector3(0.8f, 0.6f, 0.6f)))
                    : BuildVending(null, Vector3.zero);
                item.PreviewPrefab = Preview(item.Name, PrefabId(prefab, id++), "Floor");
                item.BoxPrefab = box;
            }
            else
            {
                prefab = PrefabId(Body(Thing(item.Name, null, Vector3.zero, new Vector3(0.25f, 0.25f, 0.25f))), id++);
                // Other items are small rigid bodies tagged "Item" that can be taken. Products can
                // also be eaten, and goods get a shelf preview and are delivered in the box.
                prefab.tag = "Item";
                Kit.Add<InteractableItem>(prefab, ("ItemData", item), ("interactionButtons", InteractionButtons.Take));
                if (item is ProductItem product) Kit.Add<ProductInteraction>(prefab, ("Item", product), ("interactionButtons", InteractionButtons.Eat));
                if (item.Type == ItemType.Goods) { item.PreviewPrefab = Preview(item.Name, prefab, "Shelf"); item.BoxPrefab = box; }
            }
            item.Prefab = Kit.Prefab(prefab);
        }
    }

    /// <summary>
    /// Builds a shelf at a world position; a null parent keeps it at the root, as for the prefab.
    /// </summary>
    static GameObject BuildShelf(Transform parent, Vector3 pos)
    {
        var shelf = Kit.Obj("Shelf", parent);
        shelf.transform.position = pos;
        shelf.layer = LayerMask.NameToLayer("Interact");
        // The collider is raised by half its 0.8 height, so its bottom rests at pos.
        Kit.Box(shelf, new Vector3(0f, 0.4f, 0f), new Vector3(1.5f, 0.8f, 0.5f));
        shelf.AddComponent<MeshRenderer>();
        Kit.Obj("Products Holder", shelf);
        // The board trigger sits 0.85 above pos, just over the shelf's top at 0.8, on the "Shelf"
        // layer that goods previews place onto.
        var board = Thing("Shelf Trigger", shelf.transform, pos + new Vector3(0f, 0.85f, 0f), new Vector3(1.5f, 0.1f, 0.5f), "Shelf");
        var sc = shelf.AddComponent<ShelfController>();
        Kit.Add<ShelfTrigger>(board, ("ShelfController", sc));
        Kit.Add<InteractableItem>(shelf, ("ItemData", Kit.Data<Item>("Items/Shelf")), ("interactionButtons", InteractionButtons.Take));
        var point = Kit.Obj("Buyer Point", shelf);
        // The buyer point stands one unit behind the shelf on its local z axis.
        point.transform.localPosition = new Vector3(0f, 0f, -1f);
        Kit.Add<BuyerPoint>(point, ("pointerType", PointType.Shelf));
        return shelf;
    }

    /// <summary>
    /// Used both for the furniture prefab and for the scene's cashbox, so both get the same
    /// controller, buyer point, popup and task.
    /// </summary>
    static GameObject BuildCashbox(GameObject cb)
    {
        var teller = Kit.Obj("Teller Point", cb);
        teller.transform.localPosition = new Vector3(0f, -0.5f, 1f);
        Kit.Add<CashboxController>(cb, ("ItemData", Kit.Data<Item>("Items/Cashbox")), ("TellerPoint", teller.transform),
            ("interactionButtons", InteractionButtons.Take));
        Point(cb, PointType.Cashbox, new Vector3(0f, 0f, -1f));
        Kit.Add<InfoPopupTrigger>(cb, ("InfoTheme", InfoTheme.Cashbox));
        return Hook(cb, 8);   // a cashbox completes "Hire a teller" (08) when a teller sits down at it
    }

    static GameObject BuildVending(Transform parent, Vector3 pos)
    {
        var vm = Thing("Vending Machine", parent, pos, new Vector3(1f, 2f, 0.8f));
        // This yields six fill objects such as "Fill150", each given to the hook's field of the
        // same name with "GO".
        var fills = new[] { "Fill150GO", "Fill125GO", "Fill100GO", "Fill75GO", "Fill50GO", "Fill25GO" }
            .Select(f => (f, (object)Kit.Obj(f.Replace("GO", ""), vm))).ToArray();
        // Water Bottle is the only item the machine offers.
        Kit.Set(Kit.Add<VendingMachineHook>(vm, fills), ("ItemData", Kit.Data<Item>("Items/Vending Machine")),
            ("interactionButtons", InteractionButtons.Take), ("itemsList", new[] { Kit.Data<Item>("Items/Water Bottle") }),
            ("sfxSource", vm.AddComponent<AudioSource>()), ("vendingInteractionClip", Kit.Blank<AudioClip>("Vending")));
        Point(vm, PointType.VendingMachine, new Vector3(0f, 0f, -1f));
        return vm;
    }

    /// <summary>
    /// Runs last among these builders, because it needs the trash bag prefab from
    /// BuildInteractItems and "Canvas/Mess" from BuildInteractPlayer.
    /// </summary>
    [SceneBuilder(GameElements, 12)]
    static void BuildInterior()
    {
        var root = Kit.Obj("Interior").transform;
        // The floor's centre is 0.1 below zero and it is 0.2 thick, so its top is at height 0.
        Thing("Floor", root, new Vector3(0f, -0.1f, 0f), new Vector3(60f, 0.2f, 60f), "Floor");

        // Electric box: its indicator light comes on when repaired.
        var eb = Thing("Electric Box", root, new Vector3(-5f, 1.5f, 6f), new Vector3(0.6f, 0.8f, 0.3f));
        var ind = Kit.Obj("Indicator", eb); ind.AddComponent<Light>();
        ElectricBox = Kit.Add<ElectricBoxHook>(eb, ("itemName", "Electric Box"), ("interactionButtons", InteractionButtons.Repair),
            ("lightRendererComponents", new[] { eb.GetComponent<MeshRenderer>() }), ("lightComponents", new[] { ind }));
        Kit.Add<InfoPopupTrigger>(eb, ("InfoTheme", InfoTheme.ElectricBox));
        Hook(eb, 1);
        Game.ElectricBoxHook = ElectricBox;

        // Light switch and the lamps that LightDetector's trigger registers with it.
        var sw = Thing("Light Switch", root, new Vector3(-3f, 1.4f, 6f), new Vector3(0.2f, 0.3f, 0.1f));
        sw.AddComponent<AudioSource>();
        LightSwitch = Kit.Add<LightSwitchController>(sw, ("itemName", "Light Switch"), ("interactionButtons", InteractionButtons.Use),
            ("switchLeverTransform", Kit.Obj("Lever", sw).transform));
        Hook(sw, 2);
        Game.MainSwitch = LightSwitch;
        var lamps = Kit.Obj("Lamps", root).transform;
        for (int i = 0; i < 2; i++)
        {
            // The two lamps hang at x -2 and 2, height 3 and z 2.
            var lamp = Thing("Lamp " + (i + 1), lamps, new Vector3(i * 4f - 2f, 3f, 2f), new Vector3(0.5f, 0.1f, 0.5f), "Default");
            lamp.tag = "Light";
            Kit.Obj("Light", lamp).AddComponent<Light>();
            Kit.Add<LightHook>(lamp, ("RendererComponent", lamp.GetComponent<MeshRenderer>()));
        }
        // The detector spans x -8 to 8, height 1.5 to 3.5 and z -6 to 10, so both lamps lie inside
        // it. It is kinematic and on "Ignore Raycast", so the ray passes through.
        var det = Body(Thing("Light Detector", root, new Vector3(0f, 2.5f, 2f), new Vector3(16f, 2f, 16f), "Ignore Raycast", true), true);
        Kit.Add<LightDetector>(det, ("LightSwitchController", LightSwitch));

        // Cashbox: the broken model's repair hook (its collider around the cashbox's, its task "Repair the
        // cashbox" 05) answers until the repair hides that model; then the cashbox's CashboxController answers
        // (the repaired model shows), whose task hook completes "Hire a teller" (08) when a teller sits down.
        var cashbox = Thing("Cashbox", root, new Vector3(4f, 1f, 3f), new Vector3(0.8f, 0.6f, 0.6f));
        // Placed at the cashbox's own position and 0.1 larger on each axis, so the broken model's
        // collider encloses the cashbox's.
        var broken = Thing("Broken", cashbox.transform, cashbox.transform.position, new Vector3(0.9f, 0.7f, 0.7f));
        Cashbox = Kit.Add<CashboxRepairHook>(broken, ("Name", "Broken Cashbox"), ("interactionButtons", InteractionButtons.Repair),
            ("brokenVersionGO", broken), ("repairedVersionGO", Kit.Obj("Repaired", cashbox, false)));
        Kit.Add<InfoPopupTrigger>(broken, ("InfoTheme", InfoTheme.Cashbox));
        Hook(broken, 5);
        // This adds the controller, buyer point, popup and task 8 to the same object that holds
        // the broken model.
        BuildCashbox(cashbox);
        Game.CashboxRepairHook = Cashbox;

        // Doors: the main door opens and closes the shop; the back door closes itself after 15 s;
        // the side door opens by a click on its mesh (PlayerDoorOpener).
        DoorController Door(string name, Vector3 pos, bool main, bool auto)
        {
            var d = Thing(name, root, pos, new Vector3(1f, 2.2f, 0.1f));
            Kit.Clip(d, "Door_anim", 1f); Kit.Clip(d, "DoorBack_anim", 1f);
            // Two clips are attached and neither plays on its own, so a door stays as it is until
            // used.
            d.GetComponent<Animation>().playAutomatically = false;
            var dc = Kit.Add<DoorController>(d, ("IsShopMainDoor", main), ("EnableAutoClose", auto));
            Kit.Add<DoorInteractableHook>(d, ("itemName", main ? "Main Door" : "Door"), ("interactionButtons", InteractionButtons.Use), ("doorController", dc));
            return dc;
        }
        Door("Main Door", new Vector3(0f, 1.1f, -7f), true, false);
        Door("Back Door", new Vector3(4f, 1.1f, 8f), false, true);
        var side = Kit.Obj("Side Door", root);
        side.transform.position = new Vector3(-2f, 1.1f, 8f);
        var hinge = Kit.Obj("Hinge", side);
        // The hinge is 0.5 left of the side door's centre while the 1-wide mesh is centred on the
        // door, so the hinge sits on the mesh's left edge.
        hinge.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
        hinge.AddComponent<DoorOpener>();
        Thing("Mesh", hinge.transform, side.transform.position, new Vector3(1f, 2.2f, 0.1f), "Default").AddComponent<DoorMeshInfo>();

        Shelf = BuildShelf(root, new Vector3(-4f, 0f, 2f)).GetComponent<ShelfController>();

        // Boxes to unpack, each named after its item: the scene's own (DoNotSave keeps the name and leaves them out
        // of Boxes.json); one taken is kept in Deletable.json and stays gone after a load.
        var boxes = Kit.Obj("Boxes", root).transform;
        // These three boxes rest on the floor at x 1, 2.5 and 4: each is 0.5 tall with its centre
        // at 0.25.
        string[] inBoxes = { "Chips", "Soda", "Cashbox" };
        for (int i = 0; i < inBoxes.Length; i++)
        {
            var b = PrefabId(Body(Thing(inBoxes[i], boxes, new Vector3(1f + i * 1.5f, 0.25f, -2f), new Vector3(0.5f, 0.5f, 0.5f))), 5001);
            Kit.Add<BoxHook>(b, ("interactionButtons", InteractionButtons.Take), ("ItemInBox", Kit.Data<Item>("Items/" + inBoxes[i])),
                ("DoNotSave", true));
            Kit.Add<DeletableHook>(b, ("IsNeedToBeDeleted", true));
            Hook(b, 7);
        }

        // The product display: buying puts the product in the inventory.
        var fridge = Kit.Obj("Fridge", root).transform;
        foreach (var (p, z) in new[] { ("Sandwich", -1f), ("Water Bottle", -2.5f) })
            Kit.Add<ProductItemInteractable>(Thing(p, fridge, new Vector3(-6f, 1f, z), new Vector3(0.4f, 0.4f, 0.4f)),
                ("ItemData", Kit.Data<Item>("Items/" + p)), ("interactionButtons", InteractionButtons.Purchase));

        // Garbage (five pieces; four fill a trash bag) and dirt (swept with the broom).
        var trashBag = Kit.Data<Item>("Items/Trash Bag").Prefab;
        var spawn = Kit.Obj("Trash Bag Spawn", root); spawn.transform.position = new Vector3(5f, 0.5f, -5f);
        Kit.Set(Kit.Find("Canvas/Mess").GetComponent<MessUIController>(), ("garbageBagSpawnPos", spawn.transform), ("garbageBagGO", trashBag));
        var garbage = Kit.Obj("Garbage", root).transform;
        for (int i = 0; i < 5; i++)
        {
            // The five pieces lie at x 7, z 0 down to -6 in steps of -1.5. They have no Rigidbody
            // and all share id 5013.
            var g = PrefabId(Thing("Garbage " + (i + 1), garbage, new Vector3(7f, 0.15f, -1.5f * i), new Vector3(0.3f, 0.3f, 0.3f)), 5013);
            Kit.Add<GarbageInteractableHook>(g, ("itemName", "Garbage"), ("interactionButtons", InteractionButtons.Take));
            Kit.Add<DeletableHook>(g, ("IsNeedToBeDeleted", true));
            Hook(g, 3);
        }
        // A thin 0.05 pad with a dust particle child, cleaned by the Clean action for task 4.
        GameObject Dirt(string name, Transform parent, Vector3 pos)
        {
            var d = PrefabId(Thing(name, parent, pos, new Vector3(0.8f, 0.05f, 0.8f)), 5012);
            Kit.Add<DirtyInteractableHook>(d, ("itemName", "Dirt"), ("interactionButtons", InteractionButtons.Clean),
                ("particleSystem", Kit.Obj("Dust", d).AddComponent<ParticleSystem>()));
            Kit.Add<DeletableHook>(d, ("IsNeedToBeDeleted", true));
            Hook(d, 4);
            return d;
        }
        var dirt = Kit.Obj("Dirt", root).transform;
        // The three dirt pads lie at z -4 and x 0, -1.5 and -3.
        for (int i = 0; i < 3; i++) Dirt("Dirt " + (i + 1), dirt, new Vector3(-1.5f * i, 0.02f, -4f));
        // A detached Dirt is built only to become the prefab. The scene's "Dirt" object is given
        // to MessController as the container.
        Mess = Kit.Add<MessController>(Kit.Obj("Mess Controller"), ("ListOfDirtPrefabs", new[] { Kit.Prefab(Dirt("Dirt", null, Vector3.zero)) }),
            ("DirtyContainer", dirt));

        // Day skip: glows and plays its idle clip while usable.
        var skip = Thing("Day Skip", root, new Vector3(-6f, 1f, 4f), new Vector3(0.5f, 0.5f, 0.5f));
        // The idle clip loops while it plays.
        var idle = Kit.Clip(skip, "Idle", 1f); idle.wrapMode = WrapMode.Loop;
        skip.GetComponent<Animation>().clip = idle;
        Kit.Add<DaySkipHook>(skip, ("itemName", "Skip the day"), ("interactionButtons", InteractionButtons.Use),
            ("activeMat", Kit.Mat("Day Skip Active")), ("inactiveMat", Kit.Mat("Day Skip Inactive")),
            ("meshRenderer", skip.GetComponent<MeshRenderer>()), ("animation", skip.GetComponent<Animation>()));

        BuildVending(root, new Vector3(6f, 1f, 5f));

        // Blocked zone: entering it counts 3-2-1 and puts the player back at its exit.
        var zone = Thing("Blocked Zone", root, new Vector3(14f, 1.5f, 0f), new Vector3(6f, 3f, 6f), "Ignore Raycast", true);
        var exit = Kit.Obj("Blocked Zone Exit", root); exit.transform.position = new Vector3(8f, 1f, 0f);
        Kit.Add<BlockedZoneHook>(zone, ("TeleportationPoint", exit.transform));
        // The sign is a solid Default-layer child, so the ray can hit it while passing through the
        // zone trigger.
        Thing("Sign", zone.transform, new Vector3(14f, 1f, 0f), new Vector3(0.5f, 1f, 0.1f), "Default");

        // The dumpster in the yard; what falls into its opening is cleared with the clear key.
        var yard = Kit.Obj("Yard").transform;
        // The dumpster's top is at height 1.2, so the opening trigger, 0.8 tall and centred at
        // 1.6, sits right on top of it.
        var dump = Thing("Dumpster", yard, new Vector3(0f, 0.6f, -12f), new Vector3(2f, 1.2f, 1.2f));
        var dumpsterController = Kit.Add<DumpsterController>(dump, ("itemName", "Dumpster"), ("interactionButtons", InteractionButtons.Clear),
            ("DumpsterList", new System.Collections.Generic.List<GameObject>()), ("ParticleSystem", Kit.Obj("Dust", dump).AddComponent<ParticleSystem>()));
        Kit.Add<DumpsterTrigger>(Thing("Opening", dump.transform, new Vector3(0f, 1.6f, -12f), new Vector3(1.6f, 0.8f, 1f), "Ignore Raycast", true),
            ("DumpsterController", dumpsterController));
    }
}
