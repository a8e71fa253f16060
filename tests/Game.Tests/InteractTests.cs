// The player's interactions, inventory and placing, and the rules they
// rest on, through the host's game scenes (look, press, hold, hover...).
using System.Linq;
using Game;
using Game.ItemsManager;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts with Play: a new game with the welcome popup closed, 500 money, and an
/// inventory of three slots.
/// </summary>
public class InteractTests : HostTest
{
    [Fact]
    public void LookingShowsNameHintsAndCrosshair_LookingAwayHidesThem()
    {
        Play();
        Do("look Interior/Electric Box", "wait 0.6");
        var s = Screen();
        Assert.Contains("Canvas/Item Name: Electric Box", s);
        Assert.Contains("Canvas/Hints/Repair/Label: Repair", s);
        Assert.True((bool)Kit.Get(Scenes.Crosshair, "_active"));
        // Looking at a lamp instead clears the name, the Repair hint and the crosshair.
        Do("look Interior/Lamps/Lamp 1", "wait 1.2");
        s = Screen();
        Assert.DoesNotContain("Canvas/Item Name", s);
        Assert.DoesNotContain("Canvas/Hints/Repair", s);
        Assert.False((bool)Kit.Get(Scenes.Crosshair, "_active"));
    }

    [Fact]
    public void HoldingRepairsTheElectricBoxAfterTheRing_LookingAwayInterrupts()
    {
        Play();
        // The first hold is broken off after 0.4 s by looking away, and looking back for 1.5 s
        // does not resume it: the repair needs a new press.
        Do("look Interior/Electric Box", "press F", "wait 0.4", "look Interior/Lamps/Lamp 1", "wait 0.2", "look Interior/Electric Box", "wait 1.5");
        Assert.False(Gm.IsElectricBoxRepaired);
        // The second hold is not finished after 0.5 s but is after 1.2 s. Once repaired, the box
        // shows its indicator and is moved to layer 0.
        Do("press F", "wait 0.5");
        Assert.False(Gm.IsElectricBoxRepaired);
        Do("wait 0.7");
        Assert.True(Gm.IsElectricBoxRepaired);
        Assert.True(Find("Interior/Electric Box/Indicator").activeSelf);
        Assert.Equal(0, Find("Interior/Electric Box").layer);
    }

    [Fact]
    public void CashboxRepairSwapsModelsThenItCanBeTakenWhileTheShopIsClosed()
    {
        Play();
        Do("look Interior/Cashbox", "press F", "wait 1.2");
        Assert.True(Gm.IsCashboxRepaired);
        Assert.False(Find("Interior/Cashbox/Broken").activeSelf);
        Assert.True(Find("Interior/Cashbox/Repaired").activeSelf);
        // After the repair, the broken model is hidden and loses its repair hook, so F now takes
        // the cashbox instead of repairing it.
        Assert.Null(Find("Interior/Cashbox/Broken").GetComponent<CashboxRepairHook>());
        // With the shop open, taking the cashbox is refused with a notification.
        Gm.IsShopOpened = true;
        Do("press F", "wait 1.2");
        Assert.Contains(Note + "Close the shop first.", Screen());
        Gm.IsShopOpened = false;
        // Three candies fill all three slots, so the next take is refused. A candy is then thrown
        // from slot 1 to free a slot, and F is pressed on garbage, not on the cashbox.
        for (int i = 0; i < 3; i++) Scenes.Inventory.TryAddItem(Item("Candy"));
        Do("press F", "wait 1.2", "press Alpha1", "hold G 1", "look Interior/Garbage/Garbage 1", "press F", "wait 1.2");
        Assert.False(Has("Cashbox"));   // the refused hold is not completed by a later one
        Do("look Interior/Cashbox", "press F", "wait 1.2");
        Assert.True(Has("Cashbox"));
        // Once taken, the cashbox is gone from the scene, so Find gives null.
        Assert.Null(Find("Interior/Cashbox"));
    }

    [Theory]
    [InlineData("Interior/Light Switch")]
    [InlineData("Computer")]
    public void LightSwitchAndComputerAreRefusedWithoutElectricity(string path)
    {
        Play();
        Do("look " + path, "press E");
        Assert.Contains(Note + "There is no electricity. Repair the electric box first.", Screen());
        // The path decides which state is checked: the computer's power or the switch's.
        Assert.False(path == "Computer" ? Scenes.Computer.IsComputerOn : Scenes.LightSwitch.IsOn);
    }

    [Fact]
    public void TheLightSwitchTogglesTheDetectedLamps()
    {
        Play();
        // The switch finds two lamps at start.
        Assert.Equal(2, Scenes.LightSwitch.LightList.Count);
        Gm.IsElectricBoxRepaired = true;
        Do("look Interior/Light Switch", "press E");
        Assert.True(Scenes.LightSwitch.IsOn);
        Assert.True(Find("Interior/Lamps/Lamp 1/Light").activeSelf);
        Do("press E");
        Assert.False(Find("Interior/Lamps/Lamp 2/Light").activeSelf);
    }

    [Fact]
    public void DoorsOpenAndCloseTheShopCloseThemselvesAndOpenByClick()
    {
        Play();
        // Without a teller, the main door refuses to open the shop and shows a notice; a second
        // press leaves it closed as well.
        Do("look Interior/Main Door", "press E");
        Assert.False(Gm.IsShopOpened);
        Assert.Contains(Note + "You need a teller at the cashbox.", Screen());
        Do("press E");
        Assert.False(Gm.IsShopOpened);

        var back = Find("Interior/Back Door").GetComponent<DoorController>();
        Do("look Interior/Back Door", "press E");
        Assert.True((bool)Kit.Get(back, "isOpen"));
        // The back door, opened with E, closes by itself within about 15 seconds.
        Do("wait 15.2");
        Assert.False((bool)Kit.Get(back, "isOpen"));

        // The side door opens by clicking its mesh, and its open state is kept on the hinge's
        // DoorOpener.
        Do("look Interior/Side Door/Hinge/Mesh", "press Mouse0");
        Assert.True(Find("Interior/Side Door/Hinge").GetComponent<DoorOpener>().IsOpen);
    }

    [Fact]
    public void ItemsComeInSlotsAreSelectedThrowingSpawnsTheBoxAndEatingFillsTheBarTo100()
    {
        Play();
        // The test expects Chips in slot 2, and Soda, picked up next, in slot 1.
        Do("look Interior/Boxes/Chips", "press F", "wait 1.2");
        Assert.Equal("Chips", Slot(2).Name);
        Do("look Interior/Boxes/Soda", "press F", "wait 1.2");
        Assert.Equal("Soda", Slot(1).Name);
        // Scrolling down selects the Soda slot, and holding G for a second throws it: the slot
        // empties and exactly one box holding Soda appears.
        Do("scroll -1", "hold G 1");
        Assert.Null(Slot(1));
        Assert.Single(Object.FindObjectsOfType<BoxHook>(), b => b.ItemInBox == Item("Soda"));
        // Eating a Sandwich with Q at 90 hunger sets the bar to 100, not above, and removes the
        // Sandwich.
        Gm.HungerValue = 90f;
        Do("look Interior/Fridge/Sandwich", "press F", "press Q");
        Assert.Equal(100f, Gm.HungerValue);
        Assert.False(Has("Sandwich"));
    }

    [Theory]
    [InlineData("Interior/Boxes/Chips")]
    [InlineData("Interior/Fridge/Sandwich")]
    public void PickUpsAreRefusedWithAFullInventory(string path)
    {
        Play();
        // TryAddItem skips the pick-up, so three candies fill every slot.
        for (int i = 0; i < 3; i++) Scenes.Inventory.TryAddItem(Item("Candy"));
        Do("look " + path, "press F", "wait 1.2");
        Assert.Contains(Note + "Your inventory is full.", Screen());
        // Money still at 500 shows a refused Sandwich is not charged; a bought one costs 3, as the
        // garbage test shows.
        Assert.Equal(500, Gm.Money);
        Assert.False(Has("Chips") || Has("Sandwich"));
    }

    [Fact]
    public void PlacingPreviewsRotatesAndStocksTheShelf_RedOffItsLayerAndCancels()
    {
        Play();
        // Aimed at the electric box, off the shelf, the preview uses the bad material, and a left
        // click does not place it.
        Do("look Interior/Boxes/Chips", "press F", "wait 1.2", "look Interior/Electric Box", "press R", "wait 0.1");
        Assert.Equal("Preview Bad", Object.FindObjectOfType<Preview>().GetComponent<MeshRenderer>().sharedMaterial.name);
        Do("press Mouse0");
        Assert.True(Scenes.Builder.isBuilding);
        // A right click cancels: the preview is destroyed and Chips stays in slot 2.
        Do("press Mouse1");
        Assert.False(Scenes.Builder.isBuilding);
        Assert.Null(Object.FindObjectOfType<Preview>());
        Assert.Equal("Chips", Slot(2).Name);
        // With the empty slot 1 selected, R starts no placing.
        Do("press R", "press Alpha1");
        Assert.False(Scenes.Builder.isBuilding);
        Do("press Alpha2", "look Interior/Shelf/Shelf Trigger", "press R", "wait 0.1");
        Assert.True(Scenes.Builder.isBuilding);
        var preview = Object.FindObjectOfType<Preview>();
        Assert.Equal("Preview Good", preview.GetComponent<MeshRenderer>().sharedMaterial.name);
        // X turns the preview 45° about the vertical axis, checked to one decimal place.
        Do("press X");
        Assert.Equal(45f, preview.transform.eulerAngles.y, 1);
        // A left click on the shelf trigger puts the item on the shelf, logs it, empties the slot
        // and ends placing.
        var log = Do("press Mouse0", "wait 0.1");
        Assert.Contains("Item added on shelf", log);
        Assert.Single(Scenes.Shelf.ShelfItems);
        Assert.Null(Slot(2));
        Assert.False(Scenes.Builder.isBuilding);
    }

    [Fact]
    public void GarbageFillsATrashBagAndProductsAreBoughtAndShelfItemsTaken()
    {
        Play();
        // Four garbage pick-ups fill the bag. After 0.7 s more, one Trash Bag item is in the scene
        // and the mess fill amount is back to 0.
        for (int i = 1; i <= 4; i++) Do($"look Interior/Garbage/Garbage {i}", "press F", "wait 1.2");
        Do("wait 0.7");
        Assert.Null(Find("Interior/Garbage/Garbage 1"));
        Assert.Single(Object.FindObjectsOfType<InteractableItem>(), x => x.ItemData.Name == "Trash Bag");
        Assert.Equal(0, Find("Canvas/Mess").GetComponent<MessUIController>().TrashFillAmount);

        // Buying a Sandwich from the fridge costs 3 (500 to 497) and completes Task10.
        Do("look Interior/Fridge/Sandwich", "press F");
        Assert.Equal(497, Gm.Money);
        Assert.True(Has("Sandwich"));
        Assert.True(Gm.Task10.IsTaskCompleted);

        // A Chips prefab dropped 0.9 above the shelf is counted as its one item within 0.1 s.
        // Taking from the products holder moves it into the inventory and empties the shelf's
        // list.
        var chips = Object.Instantiate(Item("Chips").Prefab, Scenes.Shelf.transform.position + Vector3.up * 0.9f, Quaternion.identity);
        Do("wait 0.1");
        Assert.Single(Scenes.Shelf.ShelfItems);
        Do("look Interior/Shelf/Products Holder", "press F", "wait 1.2");
        Assert.True(Has("Chips"));
        Assert.Empty(Scenes.Shelf.ShelfItems);
    }

    [Fact]
    public void TheBroomSweepsDirtAndTheDumpsterClearsWhatFellIn()
    {
        Play();
        // Clicks on two dirt spots give one sweep, of the last spot chosen. The broom is shown
        // during the sweep and hidden once it ends.
        Do("look Interior/Dirt/Dirt 2", "press Mouse0", "look Interior/Dirt/Dirt 1", "press Mouse0", "wait 0.2");
        Assert.True(Find("Player/Main Camera/Broom").activeSelf);
        Do("wait 1.2");
        Assert.Null(Find("Interior/Dirt/Dirt 1"));
        Assert.NotNull(Find("Interior/Dirt/Dirt 2"));   // one sweep, the last spot chosen
        Assert.False(Find("Player/Main Camera/Broom").activeSelf);

        // An empty dumpster still shows the C hint, and pressing C gives a notification.
        Do("look Yard/Dumpster");
        Assert.Contains("Canvas/Hints/Clear/Key: C", Screen());
        Do("press C");
        Assert.Contains(Note, Screen());
        // Chips thrown into the opening are listed by the dumpster; C then destroys the box and
        // empties the list.
        Do("look Interior/Boxes/Chips", "press F", "wait 1.2", "look Yard/Dumpster/Opening", "hold G 2", "wait 0.5");
        var dumpster = Find("Yard/Dumpster").GetComponent<DumpsterController>();
        Assert.Single(dumpster.DumpsterList);
        var box = dumpster.DumpsterList[0];
        Do("look Yard/Dumpster", "press C");
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null, comparing
        // references, would not.
        Assert.True(box == null);
        Assert.Empty(dumpster.DumpsterList);
    }

    [Fact]
    public void DaySkipAdvancesTheDayThenCountsDownAndIsRefusedMeanwhileOrWhileOpen()
    {
        Play();
        // Using the day skip runs the day events (the log line) and moves to day 2. A countdown
        // follows, showing 7 one second later.
        var log = Do("look Interior/Day Skip", "press E", "wait 1.2");
        Assert.Contains("Day Events Loaded", log);
        Assert.Equal(2, Gm.Day);
        Do("wait 1");
        Assert.Contains("Canvas/Item Name: Wait: 7", Screen());
        Do("press E", "wait 1.2");
        // The countdown refusal is the second card because "Game saved." from the day change came
        // first.
        Assert.Contains("Notification(Clone)#2/Text: Wait until the day-skip countdown ends.", Screen());   // after "Game saved."
        Assert.Equal(2, Gm.Day);
        // The countdown is ended by writing 0 to its private timer, so the open shop is the only
        // reason left to refuse.
        Kit.Set(Find("Interior/Day Skip").GetComponent<DaySkipHook>(), "_timeRemaining", 0f);
        Gm.IsShopOpened = true;
        Do("wait 0.1", "press E", "wait 1.2");
        Assert.Contains("Notification(Clone)#3/Text: Close the shop first.", Screen());
        Assert.Equal(2, Gm.Day);
    }

    [Fact]
    public void VendingMachineGivesADrinkReplenishesAndOnlyOneMayBePlaced()
    {
        Play();
        var vm = VendingMachineHook.Instance;
        // Taking a bottle drops the machine from 150 to 149; T refills it to 150 for 1 money.
        Do("look Interior/Vending Machine", "press F");
        Assert.True(Has("Water Bottle"));
        Assert.Equal(149, vm.CurAmountOfBottles);
        Do("press T");
        Assert.Equal(150, vm.CurAmountOfBottles);
        Assert.Equal(499, Gm.Money);
        // A second machine instantiated in the scene is destroyed within 0.1 s, and the test
        // expects a Vending Machine item in the inventory.
        var second = Object.Instantiate(Item("Vending Machine").Prefab);
        Do("wait 0.1");
        Assert.True(second == null);
        Assert.True(Has("Vending Machine"));
    }

    [Fact]
    public void TheBlockedZoneCountsDownAndPutsThePlayerBack_LeavingCancels()
    {
        Play();
        // Looking at the sign starts a countdown from 3.
        Do("look Interior/Blocked Zone/Sign", "wait 0.1");
        Assert.Contains("Canvas/Blocked Zone/Counter: 3", Screen());
        // Looking away after 1 s stops it: 3 s later the player has not been put back at x = 8.
        Do("wait 1", "look Interior/Electric Box", "wait 3");
        Assert.NotEqual(8f, Scenes.Player.transform.position.x, 2);
        // Staying for 3.2 s lets the countdown run out, and the player is placed at (8, 1, 0).
        Do("look Interior/Blocked Zone/Sign", "wait 3.2");
        Assert.Equal(new Vector3(8f, 1f, 0f), Scenes.Player.transform.position);
    }

    [Fact]
    public void PointerFeedbackChangesTheCursorAndScalesTheButton()
    {
        Play();
        // Hovering a slot shows the hand cursor and scales the slot to 1.05; leaving restores the
        // plain cursor and scale 1.
        Do("hover Canvas/Inventory/Slot 1", "wait 0.2");
        Assert.Equal("Cursor Hand", Cursor.CurrentTexture.name);
        Assert.Equal(1.05f, Find("Canvas/Inventory/Slot 1").transform.localScale.x, 2);
        Do("leave Canvas/Inventory/Slot 1", "wait 0.2");
        Assert.Equal("Cursor", Cursor.CurrentTexture.name);
        Assert.Equal(1f, Find("Canvas/Inventory/Slot 1").transform.localScale.x, 2);
    }
}
