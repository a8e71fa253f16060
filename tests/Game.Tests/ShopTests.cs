// The shop at work, and the rules it rests on, through the game scenes.
using System;
using System.Linq;
using Game;
using Game.Data.Reviewer;
using Game.Data.Task;
using Game.ItemsManager;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test sets up a new game and drives buyers, thieves, passers, tasks, the UI and the audio
/// through the game scenes, checking the results with timed waits.
/// </summary>
public class ShopTests : HostTest
{
    // A new game with the welcome popup closed; then, as asked, a repaired cashbox (as a save loads it),
    // a teller (as the Hire app's Hire calls it) and the shelf stocked with the items. Returns the start's log.
    string Ready(bool cashbox = true, bool teller = true, params string[] stock)
    {
        var log = Play();
        if (cashbox) { Gm.IsCashboxRepaired = true; Scenes.Cashbox.LoadFromSave(); Do("wait 0.1"); }
        if (teller) Gm.GetTellerById(1);
        // Each stock entry places a new instance of that item's prefab on the scene's shelf.
        foreach (var i in stock) Scenes.Shelf.AddItem(Object.Instantiate(Item(i).Prefab));
        Do("wait 0.1");
        return log;
    }

    // The cashbox taken away (as picking it up destroys it).
    void RemoveCashbox() { Object.Destroy(Gm.CashboxController.gameObject); Do("wait 0.1"); }

    /// <summary>
    /// Looks at the main door, presses E and waits 1 s, then returns the log of those steps.
    /// </summary>
    string Open() => Do("look Interior/Main Door", "press E", "wait 1");

    /// <summary>
    /// Only names ending in "(Clone)" are counted, so the prefab copies spawned at runtime are
    /// found and scene objects of the same name are left out.
    /// </summary>
    static GameObject[] Live(string prefabName) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith(prefabName) && g.name.EndsWith("(Clone)")).ToArray();

    [Fact]
    public void OpeningAReadyShopSpawnsABuyerWhoDropsDirtInTheShopOnce()
    {
        var log = Ready(stock: "Chips");
        Assert.Contains("Components Loaded Successfully", log);
        Assert.False(HireApp.Instance.gameObject.activeInHierarchy);
        // The hired teller plays one of the idle animations numbered 1 to 3.
        Assert.InRange(Gm.CashboxController.GetComponentInChildren<TellerController>().GetComponent<Animator>().GetInteger("IdleID"), 1, 3);
        Assert.Contains("Canvas/Shop Closed/Text", Screen());
        Assert.False(Gm.Task9.IsTaskCompleted);
        Assert.DoesNotContain("BusinessStarted", SteamUserStats.UnlockedAchievements);
        // The dirt count is taken before opening, so the check after opening can show the buyer
        // added exactly one dirt object.
        int dirt = Scenes.Mess.DirtyContainer.childCount;
        log = Open();
        Assert.True(Gm.IsShopOpened);
        Assert.True(Gm.Task9.IsTaskCompleted);
        Assert.Contains("BusinessStarted", SteamUserStats.UnlockedAchievements);
        Assert.DoesNotContain("Canvas/Shop Closed/Text", Screen());
        Assert.Contains("Buyer spawned", log);
        var buyer = Assert.Single(Live("Buyer")).GetComponent<BuyerController>();
        // Seeding makes the random rolls from this point the same on every run.
        UnityEngine.Random.InitState(1);
        Do("wait 3");   // still on his way to the shelf: the looping walk rolls once he is in
        Assert.Equal(SoundZone.Shop, buyer.BuyerZone);
        Assert.Equal(dirt + 1, Scenes.Mess.DirtyContainer.childCount);
        Do("wait 3");
        // Another 3 s adds no dirt, so the buyer drops dirt only once.
        Assert.Equal(dirt + 1, Scenes.Mess.DirtyContainer.childCount);
        Assert.Contains("Buyer spawned", Do("look Interior/Main Door", "press E", "press E"));   // closed and opened again
        Assert.DoesNotContain("Buyer spawned", Do("wait 54"));   // the first opening's loop stopped at closing
    }

    [Theory]
    [InlineData("cashbox", "You need a cashbox first.")]
    [InlineData("teller", "You need a teller at the cashbox.")]
    [InlineData("shelves", "Stock a shelf with goods first.")]
    public void OpeningIsRefusedWithoutCashboxTellerOrShelves(string missing, string text)
    {
        // A teller is hired only in the shelves case. The cashbox case therefore lacks both
        // cashbox and teller, and still shows the cashbox message, so the cashbox is checked
        // first. The shelves case has both and only clears the shelf points.
        Ready(teller: missing == "shelves");
        if (missing == "cashbox") RemoveCashbox();
        if (missing == "shelves") Scenes.Buyers.shelfPoints.Clear();
        var log = Open();
        Assert.Contains(Note + text, Screen());
        Assert.Contains("Canvas/Shop Closed/Text", Screen());
        Assert.False(Gm.IsShopOpened);
        Assert.DoesNotContain("Buyer spawned", log);
    }

    [Fact]
    public void BuyerTakesTheCheapestItemAndPaysItsSellPrice()
    {
        Ready(stock: new[] { "Chips", "Soda", "Candy" });
        // The cheapest of the three stocked items is chosen by BuyPrice, but the buyer pays its
        // SellPrice.
        var cheapest = new[] { "Chips", "Soda", "Candy" }.Select(n => Kit.Data<GoodsItem>("Items/" + n)).OrderBy(i => i.BuyPrice).First();
        Gm.CashboxMoney = 100;
        Open();
        var buyer = Live("Buyer")[0].GetComponent<BuyerController>();
        Do("wait 12");
        Assert.Equal(new Item[] { cheapest }, buyer.GoodOfPurchase);
        // The shelf had three items and the buyer took one, leaving 2.
        Assert.Equal(2, Scenes.Shelf.ShelfItems.Count);
        Assert.True(buyer.BoxObject.activeSelf);
        Do("wait 8");
        // The cashbox started at 100, so it now holds 100 plus the item's sell price.
        Assert.Equal(100 + cheapest.SellPrice, Gm.CashboxMoney);
        Assert.Equal($"+ {cheapest.SellPrice}$", Find("Canvas/Money Popup/Text").GetComponent<TMPro.TMP_Text>().text);
        Do("wait 12");
        // The buyer object is destroyed once he leaves, and the buyer count drops to 0.
        Assert.True(buyer == null);
        Assert.Equal(0, Scenes.Buyers.AmountOfBuyers);
        Assert.Equal((100 + cheapest.SellPrice, 100 + cheapest.SellPrice), (Gm.ShopIncomeDay, Gm.ShopIncomeAll));   // what came in
        Assert.Equal((1, 1), (Gm.ShopVisitorsDay, Gm.ShopVisitorsAll));
    }

    [Fact]
    public void BuyerFindingNoGoodsUsesTheVendingMachine()
    {
        Ready();
        var vm = VendingMachineHook.Instance;
        int bottles = vm.CurAmountOfBottles;
        UnityEngine.Random.InitState(1);   // a second roll of the price would differ
        Open();
        Do("wait 25");
        // The buyer finds no goods, so one bottle is taken from the vending machine.
        Assert.Equal(bottles - 1, vm.CurAmountOfBottles);
        // The cashbox ends between 4 and 9. The popup shows the whole cashbox as the amount added.
        Assert.InRange(Gm.CashboxMoney, 4, 9);
        Assert.Equal($"+ {Gm.CashboxMoney}$", Find("Canvas/Money Popup/Text").GetComponent<TMPro.TMP_Text>().text);
    }

    [Fact]
    public void ThiefStealsAndIsPunchedIntoARagdollAndABox()
    {
        Ready(stock: "Chips");
        // Setting the timer to 1 makes the thief spawn about 1 s later. The log then reports 600
        // as the time until the next thief.
        Scenes.Buyers.TimeBeforeNextThief = 1;
        // Open with only the thief timer running (opening starts both), so no buyer takes the chips first.
        Gm.IsShopOpened = true;
        Gm.StartCoroutine(Scenes.Buyers.StartAutoSpawnThief());
        Assert.Contains("Thief spawned. Time to spawn next: 600", Do("wait 1.5"));
        var thief = Object.FindObjectOfType<ThiefController>();
        Do("wait 9");
        Assert.Equal(Item("Chips"), thief.StolenItem);
        Assert.Empty(Scenes.Shelf.ShelfItems);
        Assert.True(thief.BoxObject.activeSelf);
        var at = thief.transform.position;
        // Kit.PathOf gives the thief's path for the look command, and pressing E punches him.
        Do("look " + Kit.PathOf(thief.transform), "press E");
        Assert.True(thief == null);
        Assert.Single(Live("Thief Ragdoll"));
        // The stolen chips come back as a box with no parent, dropped within 1 unit of where the
        // thief stood.
        Assert.Equal(Item("Chips"), Object.FindObjectsOfType<BoxHook>().Single(b => b.transform.parent == null && (b.transform.position - at).magnitude < 1f).ItemInBox);
        Do("wait 30.5");
        // The ragdoll is removed by 30.5 s after the punch.
        Assert.Empty(Live("Thief Ragdoll"));
    }

    [Theory]
    [InlineData(true, false, 0, 1200)]
    [InlineData(false, true, 0, 1200)]
    [InlineData(false, false, 5, 400)]
    public void ThiefIntervalFollowsCctvTurnstileAndShelves(bool cctv, bool turnstile, int moreShelves, int expected)
    {
        Ready(stock: "Chips");
        Gm.CCTV = cctv; Gm.Turnstile = turnstile;
        // Five copies of the first shelf point are added, to test the effect of more shelves on
        // the interval.
        for (int i = 0; i < moreShelves; i++) Scenes.Buyers.shelfPoints.Add(Scenes.Buyers.shelfPoints[0]);
        Scenes.Buyers.TimeBeforeNextThief = 1;
        Gm.isShopOpened = true;
        var log = Do("wait 1.5");
        // The case with CCTV or a turnstile and no extra shelf points gives 1200. The case with
        // five extra shelf points and neither of them gives 400. The new interval is both logged
        // and stored.
        Assert.Contains("Thief spawned. Time to spawn next: " + expected, log);
        Assert.Equal(expected, Scenes.Buyers.TimeBeforeNextThief);
    }

    [Fact]
    public void PassersWalkTheirPathsAndFreeThem()
    {
        StartGame();
        var crowd = Scenes.Crowd;
        // The game starts with two passers, and every path is marked as taken.
        Assert.Equal(2, crowd.CurrentActiveHumans.Count);
        var first = crowd.CurrentActiveHumans[0];
        Assert.True(first.GetComponent<Animator>().GetBool("Man") || first.GetComponent<Animator>().GetBool("Girl"));
        Assert.All(crowd.PathsList, p => Assert.False(p.IsPathAvailable));
        Do("wait 15");
        // After 15 s each passer is destroyed and every path is marked as available again.
        Assert.True(first == null);
        Assert.Empty(crowd.CurrentActiveHumans);
        Assert.All(crowd.PathsList, p => Assert.True(p.IsPathAvailable));
    }

    // Finds a seed whose next two rolls (0..99, 0..299) fall as wanted, so the review's topic is known.
    static void SeedFor(Func<int, int, bool> wanted)
    {
        // Tries seeds 0, 1, 2 and so on until the two rolls satisfy wanted. It then reseeds with
        // that seed, so the game draws the same two values.
        for (int s = 0; ; s++)
        {
            UnityEngine.Random.InitState(s);
            int a = UnityEngine.Random.Range(0, 100), b = UnityEngine.Random.Range(0, 300);
            if (wanted(a, b)) { UnityEngine.Random.InitState(s); return; }
        }
    }

    [Theory]
    [InlineData("dirt", ReviewType.Negative, 0, 3)]
    [InlineData("clean", ReviewType.Positive, 0, 3)]
    [InlineData("dark", ReviewType.Negative, 5, 5)]
    [InlineData("light", ReviewType.Positive, 5, 5)]
    [InlineData("slow teller", ReviewType.Negative, 7, 8)]
    [InlineData("quick teller", ReviewType.Positive, 7, 8)]
    public void LeavingBuyersReviewDirtLightOrTeller(string topic, ReviewType type, int minId, int maxId)
    {
        Ready(cashbox: false, teller: false);
        // The dirt topic gets three dirt spots, and every other topic gets none.
        Scenes.Mess.AmountOfDirty = topic == "dirt" ? 3 : 0;
        if (topic == "light") Gm.MainSwitch.IsOn = true;
        // For the teller topics the cashbox is removed and the first teller is assigned directly.
        if (topic.EndsWith("teller")) { RemoveCashbox(); Gm.CashboxTeller = Gm.Tellers[0]; }
        // A SpeedValue of 16 gives the slow-teller review.
        if (topic == "slow teller") Gm.CashboxTeller.SpeedValue = 16f;
        // Each topic gets a 100-wide window for the second roll: 0 to 99 for dirt or clean, 101 to
        // 200 for dark or light, and 201 and up for the teller topics.
        int lo = topic is "dirt" or "clean" ? 0 : topic is "dark" or "light" ? 101 : 201, hi = lo + 99;
        // The first roll must be above 55 and the second must fall in the topic's window.
        SeedFor((a, b) => a > 55 && b >= lo && b <= hi);
        Object.Instantiate(Scenes.BuyerPrefabMale);   // with no shelf to go to the buyer leaves at once
        Do("wait 0.1");
        var review = Gm.ReviewerApp.LastReviews.Last();
        Assert.Equal(type, review.ReviewType);
        Assert.InRange(review.ReviewID, minId, maxId);
    }

    [Fact]
    public void SliderTaskCompletesAtItsMaximumAndTheNextFollows()
    {
        StartGame();
        var tasks = Kit.Data<TasksData>("TasksData").TasksList;
        // The first two tasks are completed, which brings the garbage task up.
        Gm.ElectricBoxHook.GetComponent<TaskImplementationHook>().CompleteTask();
        Scenes.LightSwitch.GetComponent<TaskImplementationHook>().CompleteTask();
        Do("wait 1");
        Assert.Contains("Canvas/Tasks/Task: Clean up the garbage", Screen());
        Assert.Contains("Canvas/Tasks/Progress Text: 0/5", Screen());
        var garbage = Object.FindObjectsOfType<GarbageInteractableHook>().Select(g => g.GetComponent<TaskImplementationHook>()).ToArray();
        // Four completions are spread over the garbage objects using i % garbage.Length, which
        // gives a progress of 4/5.
        for (int i = 0; i < 4; i++) garbage[i % garbage.Length].CompleteTask();
        Do("wait 0.1");
        Assert.Contains("Canvas/Tasks/Progress Text: 4/5", Screen());
        Assert.False(tasks[2].IsTaskCompleted);
        // The fifth completion reaches the maximum and completes task 2, after which the sweep
        // task follows.
        garbage[0].CompleteTask();
        Do("wait 1.5");
        Assert.True(tasks[2].IsTaskCompleted);
        Assert.Contains("Canvas/Tasks/Task: Sweep the dirt", Screen());
        // Updating every task by 100 finishes them all, and the task panel disappears.
        foreach (var t in tasks) TasksController.Instance.UpdateTask(t, 100);
        Do("wait 1");
        Assert.DoesNotContain("Canvas/Tasks/", Screen());
    }

    [Fact]
    public void NotificationCardShowsTextIconSoundAndLeaves()
    {
        StartGame();
        // Notification11 is shown with a 2 s time. It uses icon 11 and the shelf-stocking text.
        Scenes.Notifications.ShowNotification("Notification11", 2f);
        Do("wait 0.1");
        var card = Find("Canvas/Notifications/Notification(Clone)");
        Assert.Contains(Note + "Stock a shelf with goods first.", Screen());
        Assert.Equal("Notification Icon 11", card.transform.Find("Icon").GetComponent<Image>().sprite.name);
        var source = card.GetComponent<AudioSource>();
        Assert.Equal("Notification", source.LastPlayedClip.name);
        // The notification sound is played once at half volume through the SFX mixer group.
        Assert.Equal(0.5f, source.LastOneShotVolumeScale);
        Assert.Equal("SFX", source.outputAudioMixerGroup.name);
        Do("wait 4");
        Assert.True(card != null);
        Do("wait 1.5");
        // The card is still present about 4.1 s after it appeared and is destroyed by about 5.6 s.
        Assert.True(card == null);
    }

    [Fact]
    public void InfoPopupShowsTheThemeWhereATriggerAllows()
    {
        StartGame();
        Do("press I");
        Assert.DoesNotContain("Canvas/Info Popup", Screen());
        Do("press I");
        Assert.DoesNotContain("Canvas/Info Popup", Screen());
        Do("look Interior/Electric Box");
        Assert.Contains("Canvas/Info Hint: Press I for information", Screen());
        Do("press I");
        Assert.Contains("Canvas/Info Popup/Scroll/Header: The electric box", Screen());
        // While the info popup is open, the player controller is paused. Closing the popup
        // releases it.
        Assert.True(Scenes.Player.controllerPauseState);
        Do("press I");
        Assert.DoesNotContain("Canvas/Info Popup", Screen());
        Assert.False(Scenes.Player.controllerPauseState);
    }

    [Theory]
    [InlineData("Hunger", "Hunger", "Eat a sandwich before it runs out.")]
    [InlineData("Money", "Money", "Withdraw the cashbox's money in the My shop app.")]
    public void TooltipShowsOnHoverAndHidesOnLeave(string bar, string header, string content)
    {
        StartGame();
        Do("hover Canvas/HUD/" + bar, "wait 0.2");
        var tip = Find("Canvas/Tooltip").transform.position;
        Assert.True(tip == Find("Canvas/HUD/" + bar).transform.position && tip != Vector3.zero);   // at the pointer, on the bar
        Assert.Contains("Canvas/Tooltip/Header: " + header, Screen());
        Assert.Contains("Canvas/Tooltip/Content: " + content, Screen());
        Do("leave Canvas/HUD/" + bar);
        Assert.DoesNotContain("Canvas/Tooltip", Screen());
    }

    [Fact]
    public void MusicPlaysAndTheShopZoneFadesMusicAndStreet()
    {
        Play();
        var audio = Scenes.GameAudio;
        Assert.StartsWith("Music", audio.MusicAudioSource.LastPlayedClip.name);
        Assert.True(audio.OutsideAudioSource.loop && audio.OutsideAudioSource.LastPlayedClip != null);
        // After 3.5 s the player is in the shop zone, and both audio sources have faded to their
        // IN volumes, checked to three decimals.
        Do("wait 3.5");
        Assert.Equal(SoundZone.Shop, Gm.PlayerSoundZone);
        Assert.Equal(audio.MusicSettngs.VolumeIN, audio.MusicAudioSource.volume, 3);
        Assert.Equal(audio.OutsideSettings.VolumeIN, audio.OutsideAudioSource.volume, 3);
        Do("look Interior/Boxes/Chips", "press F", "wait 1.2", "look Interior/Blocked Zone Exit", "hold G 3", "wait 3.5");
        // A Chips box x position above 8.25 shows the box was moved out past the blocked exit.
        Assert.True(Object.FindObjectsOfType<BoxHook>().Single(b => b.ItemInBox == Item("Chips")).transform.position.x > 8.25f);
        Assert.Equal(audio.MusicSettngs.VolumeIN, audio.MusicAudioSource.volume, 3);   // the box left the zone, not the player
        // The player is moved outside. After 1.5 s the music volume is strictly between its OUT
        // and IN levels, so it is still fading.
        Scenes.Player.transform.position = new Vector3(0, 1, -12);
        Do("wait 1.5");
        Assert.InRange(audio.MusicAudioSource.volume, audio.MusicSettngs.VolumeOUT + 0.01f, audio.MusicSettngs.VolumeIN - 0.01f);
        Do("wait 2");
        Assert.Equal(SoundZone.Outside, Gm.PlayerSoundZone);
        Assert.Equal(audio.MusicSettngs.VolumeOUT, audio.MusicAudioSource.volume, 3);
        Assert.Equal(audio.OutsideSettings.VolumeOUT, audio.OutsideAudioSource.volume, 3);
        // The music clip is cleared, so the check below can only pass if a new clip is started.
        audio.MusicAudioSource.clip = null;
        Time.timeScale = 100;
        Do("wait 1.5");   // past the first clip's 120 s
        Assert.NotNull(audio.MusicAudioSource.clip);   // the next clip plays
    }

    [Fact]
    public void AnAchievementIsUnlockedOnlyOnce()
    {
        StartGame();
        Gm.Money = 1000;
        Do("wait 0.5");
        // StoredCount is recorded after the unlock, so a second store would raise it.
        int stored = SteamUserStats.StoredCount;
        Assert.Contains("Money", SteamUserStats.UnlockedAchievements);
        // The unlock is also written to SteamAchievements.json.
        Assert.Contains("\"Money\"", ReadSave("SteamAchievements.json"));
        Do("wait 1");
        Assert.Equal(stored, SteamUserStats.StoredCount);
    }
}
