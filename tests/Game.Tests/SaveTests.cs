// Load from the menu, the pause menu, save and load, game end and the debug console, and the rules
// they rest on, through the host's scenes.
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test plays, saves or loads through the host's scenes, then checks the game state, the
/// Screen text, the log and the save files.
/// </summary>
public class SaveTests : HostTest
{
    [Fact]
    public void SavedFromPauseQuitToMenuAndLoadedBack()
    {
        StartGame();
        Gm.Money = 1234;
        // DayUpdate(4) sets the day, which must come back as "Day: 4" on the HUD after the load.
        Gm.DayUpdate(4);
        var log = SaveFromPause();
        Assert.Contains("Game Saved", log);
        Assert.True(Saved("GameData.json"));

        // After quitting to the menu, Space passes the start screen so the menu and its Load label
        // can be read.
        log = Do("press Escape", "click Canvas/Pause/Content/Menu", "press Space");
        Assert.Contains("scene loaded: Menu", log);
        Assert.Contains("Canvas/Menu/Load/Text: Load", Screen());
        Assert.DoesNotContain("Load (off)", Screen());

        // The 3.2 s wait covers the Loading scene's three-second delay before the game scenes
        // load.
        log = Do("click Canvas/Menu/Load", "wait 3.2");
        Assert.Contains("scene loaded: Game Elements", log);
        Assert.Contains("Game Loaded", log);
        var screen = Screen();
        // A money value of 1234 is shown with a thousands separator, as "1,234 $".
        Assert.Contains("Canvas/HUD/Money: 1,234 $", screen);
        Assert.Contains("Canvas/HUD/Day: 4", screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EverySavedValueComesBackInAFreshEngine()
    {
        Play();
        var g = Gm;
        // The day is set on both the GameManager and the sky cycle, because the test checks that
        // each one comes back.
        g.Money = 98765; g.Day = 6; Scenes.Sky.Cycle.Day = 6; Scenes.Sky.Cycle.Hour = 14.5f;
        g.HungerValue = 42; g.WaterValue = 37;
        g.AdditionalAreaLeft = true; g.CCTV = true; g.MarkupLevelTwo = true; g.BarkerWorker = true;
        g.IsElectricBoxRepaired = true; g.DaysBeforeBills = 1;
        // Every counter gets a distinct value, so a value restored into the wrong field would fail
        // one of the checks below.
        g.CashboxMoney = 40; g.ShopVisitorsDay = 3; g.ShopVisitorsAll = 9; g.ChestsAppWins = 2; g.ChestsAppLoses = 1;
        g.ReviewerSystemData.ShopRating = 0.5f;
        Scenes.Inventory.GiveItem("Chips");
        Scenes.Inventory.GiveItem("Sandwich");
        // The bill goes in through LoadBillFromSave, so exactly one active bill exists and it must
        // come back as that single bill.
        Scenes.Bills.LoadBillFromSave(new BillStruct { Cost = 300, BillType = BillType.Tax, DaysToPay = 2, InvoiceID = 17 });
        // The order is bought on day 5 with two days to delivery, while the game is on day 6. It
        // is still pending when the game is saved.
        GoodsAppOrders.Instance.OrdersList.Add(new Order { OrderID = 3, OrderPrice = 250, PurchasedDay = 5, DaysToDelivery = 2, ItemsList = new[] { Item("Soda") } });
        GoodsAppCart.Instance.LastOrderID = 3;
        var tasks = Scenes.Tasks.TasksData.TasksList;
        tasks[0].IsTaskCompleted = true; tasks[1].IsTaskCompleted = true; tasks[2].SliderCurValue = 3;
        PaintController.Instance.MainRoomWallID = 3; PaintController.Instance.WarehouseWallID = 4;
        // The shelf is placed at (2, 0, 8) and turned 90 degrees about y, so both its position and
        // its rotation can be compared after the reload.
        Object.Instantiate(Item("Shelf").Prefab, new Vector3(2f, 0f, 8f), Quaternion.Euler(0f, 90f, 0f));
        var box = Object.Instantiate(Item("Soda").BoxPrefab, new Vector3(-2f, 0.25f, 8f), Quaternion.identity);
        box.GetComponent<BoxHook>().ItemInBox = Item("Soda");
        VendingMachineHook.Instance.CurAmountOfBottles = 120;
        Do("wait 0.1");
        // The box's name is read after the short wait, because the reloaded box is matched by that
        // exact name.
        var boxName = box.name;
        SaveFromPause();
        // Hour, hunger and water are read after saving because they can keep moving while the game
        // plays. They are compared with tolerances below: one decimal for the hour and whole
        // numbers for hunger and water.
        var saved = (hour: Scenes.Sky.Cycle.Hour, hunger: g.HungerValue, water: g.WaterValue);

        Reload();
        g = Gm;
        Assert.Equal(98765, g.Money);
        Assert.Equal(6, g.Day);
        Assert.Equal(6, Scenes.Sky.Cycle.Day);
        Assert.Equal(saved.hour, Scenes.Sky.Cycle.Hour, 1);
        Assert.Equal(saved.hunger, g.HungerValue, 0);
        Assert.Equal(saved.water, g.WaterValue, 0);
        Assert.True(g.AdditionalAreaLeft && g.CCTV && g.MarkupLevelTwo && g.BarkerWorker);
        // These upgrades were never bought, so they must stay false. A load that switched on every
        // upgrade flag would fail here.
        Assert.False(g.AdditionalAreaRight || g.Turnstile || g.MarkupLevelThree);
        Assert.True(Find("Shop/Upgrades/CCTV").activeSelf);   // bought upgrades are applied at the start
        // With MarkupLevelTwo bought and MarkupLevelThree not bought, the current markup level is
        // 2.
        Assert.Equal(2f, g.CurMarkupLevel);
        Assert.True(g.IsElectricBoxRepaired);
        Assert.Equal(1, g.DaysBeforeBills);
        Assert.Equal(40, g.CashboxMoney);
        Assert.Equal(3, g.ShopVisitorsDay);
        Assert.Equal(9, g.ShopVisitorsAll);
        Assert.Equal((2, 1), (g.ChestsAppWins, g.ChestsAppLoses));
        Assert.Equal(0.5f, g.ReviewerSystemData.ShopRating);
        Assert.True(Has("Chips"));
        Assert.True(Has("Sandwich"));
        var bill = Assert.Single(Scenes.Bills.ActiveBillsList).Bill;
        Assert.Equal((300, BillType.Tax, 2, 17), (bill.Cost, bill.BillType, bill.DaysToPay, bill.InvoiceID));
        var order = Assert.Single(GoodsAppOrders.Instance.OrdersList);
        Assert.Equal((3, 250, 5, 2), (order.OrderID, order.OrderPrice, order.PurchasedDay, order.DaysToDelivery));
        Assert.Same(Item("Soda"), Assert.Single(order.ItemsList));
        Assert.Equal(3, GoodsAppCart.Instance.LastOrderID);
        tasks = Scenes.Tasks.TasksData.TasksList;
        // Tasks 0 and 1 come back completed. Task 2 keeps its slider at 3 but stays open, and its
        // text is shown as the current task.
        Assert.True(tasks[0].IsTaskCompleted && tasks[1].IsTaskCompleted && !tasks[2].IsTaskCompleted);
        Assert.Equal(3, tasks[2].SliderCurValue);
        Assert.Contains("Canvas/Tasks/Task: " + tasks[2].TaskText, Screen());
        Assert.Equal((3, 4), (PaintController.Instance.MainRoomWallID, PaintController.Instance.WarehouseWallID));
        var shelf = Object.FindObjectsOfType<SaveMe>().Single(s => s.name.StartsWith("Shelf"));
        Assert.Equal(new Vector3(2f, 0f, 8f), shelf.transform.position);
        Assert.Equal(90f, shelf.transform.eulerAngles.y, 1);
        var loadedBox = Object.FindObjectsOfType<BoxHook>().Single(b => b.name == boxName);
        Assert.Same(Item("Soda"), loadedBox.ItemInBox);
        Assert.Equal(120, VendingMachineHook.Instance.CurAmountOfBottles);
        // The order was bought on day 5 with delivery in 2 days, so two day changes from day 6
        // take it past its delivery day.
        NextDay();
        NextDay();
        Assert.Empty(GoodsAppOrders.Instance.OrdersList);   // arrived on its day, the Orders tab never opened
        // The delivered boxes are counted before the Orders tab is opened, so opening the tab can
        // be shown not to deliver again.
        var delivered = Scenes.DeliveryZone.GetComponentsInChildren<BoxHook>().Length;
        TurnOnComputer();
        App("Goods");
        Do("click Computer UI/Goods App/Tabs/Orders", "wait 0.3");
        Assert.Contains("List/Order(Clone)/Status: Delivery status: Delivered", Screen());
        Assert.Equal(delivered, Scenes.DeliveryZone.GetComponentsInChildren<BoxHook>().Length);   // delivered once
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TasksAfterALoadAreTheOnesGameManagerPointsAt()
    {
        StartGame();
        var tasks = Scenes.Tasks.TasksData.TasksList;
        // The first nine tasks are marked done, so the task at index 9 is the first open one.
        for (int i = 0; i < 9; i++) tasks[i].IsTaskCompleted = true;
        SaveFromPause();
        Reload();
        tasks = Scenes.Tasks.TasksData.TasksList;
        var g = Gm;
        // Indices 8 to 11 of the loaded list must be the same objects as GameManager's Task9 to
        // Task12, so a change through either one reaches both.
        Assert.Equal(new[] { g.Task9, g.Task10, g.Task11, g.Task12 }, tasks.Skip(8).Take(4));
        Assert.True(g.Task9.IsTaskCompleted);
        Assert.False(g.Task10.IsTaskCompleted);
        Assert.Contains("Canvas/Tasks/Task: " + g.Task10.TaskText, Screen());
        // Updating Task10 by 1 completes the list's element at index 9, which holds only if the
        // two refer to the same instance.
        TasksController.Instance.UpdateTask(g.Task10, 1);
        Assert.True(tasks[9].IsTaskCompleted);
    }

    [Fact]
    public void ARemovedDeletableObjectStaysRemovedAfterAReload()
    {
        Play();
        // These are the names of every deletable object flagged for deletion. They must be unique,
        // because objects are matched by name after the reload.
        var all = Object.FindObjectsOfType<DeletableHook>().Where(d => d.IsNeedToBeDeleted).Select(d => d.name).ToList();
        Assert.Equal(all.Count, all.Distinct().Count());
        var name = "Chips";
        // Looking at the Chips box, pressing F and waiting 1.2 s removes it from the scene.
        Do("look Interior/Boxes/Chips", "press F", "wait 1.2");
        Assert.DoesNotContain(Object.FindObjectsOfType<DeletableHook>(), d => d.name == name);
        SaveFromPause();

        Reload();
        var names = Object.FindObjectsOfType<DeletableHook>().Select(d => d.name).ToList();
        Assert.DoesNotContain(name, names);
        // Exactly one of the original names is gone, so every other flagged object survived the
        // reload.
        Assert.Equal(all.Count - 1, names.Count(n => all.Contains(n)));
    }

    /// <summary>
    /// The theory runs twice, once for each way of leaving the pause menu.
    /// </summary>
    [Theory]
    [InlineData("press Escape")]
    [InlineData("click Canvas/Pause/Content/Back")]
    public void PauseStopsTimeAndResumeStartsIt(string resume)
    {
        StartGame();
        Do("wait 1");
        Do("press Escape");
        // Pausing sets timeScale to 0, so the sky's hour must not move during the 2 s wait below.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Scenes.Pause.IsGamePaused);
        Assert.Contains("Canvas/Pause/Content/Title: Pause", Screen());
        var hour = Scenes.Sky.Cycle.Hour;
        Do("wait 2");
        Assert.Equal(hour, Scenes.Sky.Cycle.Hour);

        Do(resume);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Scenes.Pause.IsGamePaused);
        Assert.DoesNotContain("Canvas/Pause", Screen());
        // Resuming locks the cursor again.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Do("wait 2");
        // Once time runs again, 2 s of waiting moves the hour forward.
        Assert.True(Scenes.Sky.Cycle.Hour > hour);
    }

    [Fact]
    public void PauseMenuPagesSettingsExitAndLoad()
    {
        StartGame();
        Do("press Escape", "click Canvas/Pause/Content/Settings");
        Assert.Contains("Canvas/Pause/Settings/Main/Game/Text: Game", Screen());
        // The settings page replaces the pause content, so the pause title is hidden while
        // settings are open.
        Assert.DoesNotContain("Canvas/Pause/Content/Title", Screen());
        Do("click Canvas/Pause/Settings/Back");
        Assert.Contains("Canvas/Pause/Content/Title: Pause", Screen());

        Do("click Canvas/Pause/Content/Exit");
        Assert.Contains("Canvas/Pause/Confirm/Text: Are you sure", Screen());
        Do("click Canvas/Pause/Confirm/No");
        Assert.DoesNotContain("Canvas/Pause/Confirm", Screen());
        Assert.False(Host.Quit);

        // A save is made before Load is used, so the load has data to read.
        Do("click Canvas/Pause/Content/Save", "press Escape");
        var log = Do("click Canvas/Pause/Content/Load", "wait 3.2");
        Assert.Contains("scene loaded: Loading", log);
        Assert.Contains("Game Loaded", log);
        // Confirming Exit with Yes quits the application.
        Assert.Contains("[host] application quit", Do("press Escape", "click Canvas/Pause/Content/Exit", "click Canvas/Pause/Confirm/Yes"));
    }

    [Fact]
    public void GameEndCutsceneThenOkDeletesTheSaveAndGoesToTheMenu()
    {
        StartGame();
        SaveFromPause();
        // Moving the player onto Street End starts the end cutscene within 0.1 s. The player and
        // the game canvas are switched off.
        Scenes.Player.transform.position = Find("Street End").transform.position;
        Do("wait 0.1");
        Assert.True(Scenes.GameEnd.IsCutsceneStarted);
        Assert.False(Scenes.Player.gameObject.activeSelf);
        Assert.False(Scenes.GameCanvas.gameObject.activeSelf);
        Assert.True(Find("Game End Cutscene").activeSelf);
        // The OK button is not shown while the cutscene runs.
        Assert.DoesNotContain("End Canvas/End/OK", Screen());

        // After 7 s the game counts as ended, the OK button is shown and the cursor is unlocked.
        Do("wait 7");
        Assert.True(Gm.IsGameEnded);
        Assert.Contains("End Canvas/End/OK/Text: OK", Screen());
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Escape on the end screen must not open the pause menu.
        Do("press Escape");
        Assert.False(Scenes.Pause.IsGamePaused);

        var log = Do("click End Canvas/End/OK");
        Assert.Contains("scene loaded: Menu", log);
        // Pressing OK deletes GameData.json, so the menu's Load entry is off again.
        Assert.False(Saved("GameData.json"));
        Do("press Space");
        Assert.Contains("Canvas/Menu/Load/Text: Load (off)", Screen());
    }

    // The console is there only when ShopNameData.json says "Debug": true (New Game writes false).
    void StartWithDebug(bool debug)
    {
        StartGame();
        // Saving first means a game save exists for Reload to read. ES3.Save then adds the Debug
        // key to ShopNameData.json before the reload.
        SaveFromPause();
        ES3.Save("Debug", debug, "ShopNameData.json");
        Reload();
    }

    [Fact]
    public void TheConsoleIsClosedWithoutDebug()
    {
        StartWithDebug(false);
        // With Debug false the console command is refused and no item is given.
        Assert.Contains("no console is open", Do("console GiveItem Soda"));
        Assert.False(Has("Soda"));
        Assert.False(Scenes.QConsole.gameObject.activeSelf);
    }

    [Fact]
    public void ConsoleCommandsWhenDebugIsOn()
    {
        StartWithDebug(true);
        var g = Gm;
        Do("console GiveItem Soda");
        Assert.True(Has("Soda"));
        // An unknown item name answers with an error message instead of giving an item.
        Assert.Contains("No items with same name", Do("console GiveItem Nothing"));
        var list = Do("console give-items-list");
        Assert.Contains("Chips | Price", list);
        Assert.Contains("Trash Bag | Price", list);

        Do("console HourUpdate 15");
        // HourUpdate 15 moves the hour to 15 but leaves the sky's day at 1.
        Assert.Equal(15, (int)Scenes.Sky.Cycle.Hour);
        Assert.Equal(1, Scenes.Sky.Cycle.Day);
        Do("console DayUpdate 5");
        // DayUpdate 5 sets the GameManager day and the sky day together.
        Assert.Equal((5, 5), (g.Day, Scenes.Sky.Cycle.Day));
        Do("console ShowFPSCommand 1");
        Assert.True(g.FPSGameObject.activeSelf);
        Do("console TestEnvironmentMethod true");
        Assert.True(g.TestEnvironment.activeSelf);
        Do("console ChangeLocalization ru");
        Assert.StartsWith("ru", g.CurrentLocalizationKey);
        // LoadGame goes through the Loading scene, as a load from the menu does.
        Assert.Contains("scene loaded: Loading", Do("console LoadGame"));
    }
}
