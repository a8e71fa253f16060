// Base of the tests that go through the host: each test gets a fresh engine and an empty save
// folder of its own; Start() loads Menu as the program does, Do() runs action lines.
using System;
using System.IO;
using System.Linq;
using Game;
using Game.ItemsManager;
using UnityEngine;

public abstract class HostTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Directory.CreateDirectory(SaveDir);
        Host.Echo = false;
    }

    // Writes a save file before the start (e.g. a GameData.json so that a save exists).
    protected void SaveFile(string name, string json = "{}") => File.WriteAllText(Path.Combine(SaveDir, name), json);
    protected bool Saved(string name) => File.Exists(Path.Combine(SaveDir, name));
    protected string ReadSave(string name) => File.ReadAllText(Path.Combine(SaveDir, name));

    protected string Start() => Host.Start(SaveDir);

    // Starts a new game as the program does: the menu's New Game, the shop name, Start, and the
    // loading scene's 3 s until both game scenes are in. Returns what was printed.
    protected string StartGame(string shopName = "Shop") => Start() + NewGame(shopName) + Do("wait 3.2");
    // From the start screen: any key, the menu's New Game, the shop name and Start (Loading comes in).
    protected string NewGame(string shopName) => Do("press Space", "click Canvas/Menu/New Game",
        "type Canvas/Shop Name/Name " + shopName, "click Canvas/Shop Name/Start");
    // A new game with the welcome popup closed (inventory and player are usable then).
    protected string Play() => StartGame() + Do("press I");
    // Saves from the pause menu (the menu closes and the game goes on).
    protected string SaveFromPause() => Do("press Escape", "click Canvas/Pause/Content/Save");
    // A fresh engine on the same save folder: the program started again, Load clicked in the menu.
    protected string Reload() => Start() + Do("press Space", "click Canvas/Menu/Load", "wait 3.2");
    // The day clock's day events, as at midnight (the day's save, bills, countdowns).
    protected static void NextDay() => Scenes.Clock.LoadDayEvents();
    // The electric box set repaired (the repair itself has its own test), the computer opened with the
    // use key while looking at it, and the welcome slider run out; then an app opened from its desktop icon.
    protected void TurnOnComputer()
    {
        Gm.IsElectricBoxRepaired = true;
        Do("look Computer", "press E", "wait 4.5");
    }
    protected string App(string icon) => Do($"click Computer UI/Desktop/Icons/{icon}", "wait 0.3");
    protected string Do(params string[] lines) => string.Concat(lines.Select(Host.Do));
    protected string Screen() => Host.Do("screen");
    protected static GameObject Find(string path) => Kit.Find(path);

    // The notification card's text, the game manager, an item's data, and the inventory's slots (1 to 3).
    protected const string Note = "Canvas/Notifications/Notification(Clone)/Text: ";
    protected static GameManager Gm => Scenes.Game;
    protected static Item Item(string name) => Kit.Data<Item>("Items/" + name);
    protected static Item Slot(int i) => (i == 1 ? Scenes.Inventory.InventorySlotFirst : i == 2 ? Scenes.Inventory.InventorySlotSecond : Scenes.Inventory.InventorySlotThird).InventoryItem;
    protected static bool Has(string name) => new[] { 1, 2, 3 }.Any(i => Slot(i) != null && Slot(i).Name == name);

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
