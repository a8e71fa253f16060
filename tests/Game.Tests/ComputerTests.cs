// The computer and its apps, and the rules they rest on, through the host's game scenes.
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a game through the HostTest helpers and drives it with action lines given to
/// Do, such as click, wait, look, press, hold, drag and set. It reads the screen through Screen(),
/// whose entries the asserts match as "path: text", with "#n" telling apart same-named siblings.
/// </summary>
public class ComputerTests : HostTest
{
    /// <summary>
    /// Paths join names with "/", so both prefixes end in one; Goods builds on UI because the Goods
    /// app sits under the computer's UI.
    /// </summary>
    const string UI = "Computer UI/", Goods = UI + "Goods App/";

    // A new game (after the given action lines) with the computer turned on.
    void OpenComputer(params string[] first)
    {
        StartGame();
        // These lines run before the computer turns on, so a test can first repair the cashbox, as
        // the hiring tests do.
        Do(first);
        TurnOnComputer();
    }

    // Two Chips (5$ each, the first card of the "Furniture" catalog) in the cart, with a shipping method.
    void FillCart(int method)
    {
        App("Goods");
        Do($"click {Goods}Welcome/Furniture", "wait 0.6");
        // Two clicks on the first card, the one with no "#n" suffix, put two Chips in the cart at
        // 5$ each.
        Do($"click {Goods}Catalog/Viewport/Cards/Goods Card(Clone)/Buy", $"click {Goods}Catalog/Viewport/Cards/Goods Card(Clone)/Buy");
        // The method number sets the shipping cost: with 2 each item adds 10$ (see the express
        // test), and with 3 one Chips carries 25$ on top (see the delivery test).
        Do($"click {Goods}Tabs/Cart", "wait 0.3", $"set {Goods}Cart/Shipping/Method {method} on");
    }

    [Fact]
    public void ComputerOpensToTheDesktopAndCloses()
    {
        OpenComputer();
        var screen = Screen();
        Assert.True(Scenes.Computer.IsComputerOn);
        // A new game starts with 500 money, day 1 and the time 8:0, with no welcome screen over
        // the desktop.
        Assert.Contains(UI + "Desktop/Money: 500 $", screen);
        Assert.Contains(UI + "Desktop/Day: DAY 1", screen);
        Assert.Contains(UI + "Desktop/Time: 8:0", screen);
        Assert.DoesNotContain(UI + "Welcome", screen);

        App("Chests");
        var window = (RectTransform)Find(UI + "Chests App").transform;
        var before = window.anchoredPosition;
        // Dragging the title by (40, -20) must move the window's anchoredPosition by exactly that
        // amount.
        Do($"drag {UI}Chests App/Title 40 -20");
        Assert.Equal(before + new Vector2(40, -20), window.anchoredPosition);
        Do($"click {UI}Chests App/Close", "wait 0.3");
        Assert.False(Find(UI + "Chests App").activeSelf);

        Do($"click {UI}Desktop/Power");
        Assert.False(Scenes.Computer.IsComputerOn);
        Assert.False(Find("Computer UI").activeSelf);
        Do("look Computer", "press E", "wait 4.5", "press Escape");
        Assert.False(Scenes.Computer.IsComputerOn);
        Assert.False(Scenes.Pause.IsGamePaused);
    }

    [Fact]
    public void OrderedGoodsArriveInTheDeliveryZone()
    {
        OpenComputer();
        App("Goods");
        Do($"click {Goods}Welcome/Furniture", "wait 0.6");
        var screen = Screen();
        Assert.Contains("Cards/Goods Card(Clone)/Name: Chips", screen);
        Assert.Contains("Cards/Goods Card(Clone)/Price: Price: 5$", screen);
        Assert.Contains("Cards/Goods Card(Clone)#3/Locked: Locked", screen);   // Candy needs a second star
        // Buy on the locked Candy card must add nothing: after FillCart the tab reads Cart(2),
        // which is only the two Chips.
        Do($"click {Goods}Catalog/Viewport/Cards/Goods Card(Clone)#3/Buy");

        FillCart(3);
        Assert.Contains(Goods + "Tabs/Cart/Text: Cart(2)", Screen());
        // Removing the second line leaves one Chips, so the total is 5$ of goods plus 25$ for
        // method 3, and the purchase takes that 30 from 500.
        Do($"click {Goods}Cart/Lines/Cart Line(Clone)#2/Remove", "wait 0.1");
        Assert.Contains(Goods + "Tabs/Cart/Text: Cart(1)", Screen());
        Assert.Contains(Goods + "Cart/Summary/Total: Total price: 30$", Screen());
        Do($"click {Goods}Cart/Purchase", "wait 0.3");
        Assert.Equal(500 - 5 - 25, Gm.Money);
        Assert.Contains("List/Order(Clone)/Status: Delivery status: Shipping", Screen());

        // Method 3 delivers on the next day: the box in the delivery zone holds Chips and the
        // order shows as delivered.
        NextDay();
        Do("wait 0.5");
        Assert.Equal("Chips", Scenes.DeliveryZone.GetComponentInChildren<BoxHook>().ItemInBox.Name);
        Assert.Contains("Notification(Clone)#2/Text: Your order has arrived", Screen());   // after "Game saved."
        Assert.Contains("List/Order(Clone)/Status: Delivery status: Delivered", Screen());
    }

    [Fact]
    public void AnExpressOrderCostsGoodsPlusShippingPerItemAndArrivesAfterTwoDays()
    {
        OpenComputer();
        FillCart(2);
        Assert.Contains("Summary/Total: Total price: 30$", Screen());   // 2 * 5$ and 2 * 10$
        Do($"click {Goods}Cart/Purchase", "wait 0.3");
        Assert.Equal(500 - 30, Gm.Money);
        Assert.Equal(30, GoodsAppOrders.Instance.OrdersList.Single().OrderPrice);
        // Express needs two days: after one day the zone is still empty, and after the second it
        // holds one box per Chips while the order leaves the list.
        NextDay(); Do("wait 0.1");
        Assert.Empty(Scenes.DeliveryZone.GetComponentsInChildren<BoxHook>());
        NextDay(); Do("wait 0.1");
        Assert.Equal(2, Scenes.DeliveryZone.GetComponentsInChildren<BoxHook>().Length);
        Assert.Empty(GoodsAppOrders.Instance.OrdersList);
    }

    [Fact]
    public void BillsComeEveryThirdDayAndArePaid()
    {
        OpenComputer();
        App("Bills");
        // The first visit to the app shows the attention note until OK is clicked.
        Assert.Contains(UI + "Bills App/Window/Attention/Text", Screen());
        Do($"click {UI}Bills App/Window/Attention/OK");
        Assert.DoesNotContain("Attention", Screen());

        // Only the third call from a new game is expected to produce bills. This matches
        // BillAmounts, where a DaysBeforeBills of 1 bills at once and is reset to 3.
        Scenes.Bills.GenerateBills();
        Scenes.Bills.GenerateBills();
        Assert.Empty(Scenes.Bills.ActiveBillsList);
        Scenes.Bills.GenerateBills();
        Do("wait 0.1");
        // With no upgrades and no income, the list holds electricity 45, tax 0 and area 50 in that
        // order, and the desktop tooltip counts all three.
        Assert.Equal(new[] { 45, 0, 50 }, Scenes.Bills.ActiveBillsList.Select(b => b.Bill.Cost));
        Assert.Contains(UI + "Desktop/Icons/Bills/Icon Tooltip/Text: 3", Screen());
        Assert.Contains("Bill Card(Clone)/Header: Electricity", Screen());

        // Card #3 is the 50$ area bill; paying it leaves electricity and tax, so the debt is 45 +
        // 0.
        Do($"click {UI}Bills App/Window/Bills/Bill Card(Clone)#3/Pay", "wait 1.5");
        Assert.Equal(500 - 50, Gm.Money);
        Assert.Equal(2, Scenes.Bills.ActiveBillsList.Count);
        Assert.Equal(45, Gm.DebtValue);   // electricity 45 and tax 0 remain

        Do($"click {UI}Bills App/Close", "wait 0.3");
        App("Bills");
        Assert.DoesNotContain("Attention", Screen());   // OK hides it for good
    }

    [Theory]
    [InlineData(true, true, false, false, 0, 180, 200, 0)]
    [InlineData(false, false, true, true, 0, 105, 50, 0)]
    [InlineData(false, false, false, false, 2000, 45, 50, 100)]
    [InlineData(false, false, false, false, 100000, 45, 50, 1500)]
    public void BillAmounts(bool left, bool right, bool cctv, bool turnstile, int income, int electricity, int area, int tax)
    {
        // The rows fix the prices. Electricity is 45 bare, 180 with both extra areas and 105 with
        // CCTV and turnstile. Area is 50, or 200 with both areas. Tax is 5% of the three-day
        // income capped at 1500, so 2000 gives 100 and 100000 gives 1500 rather than 5000.
        StartGame();
        var g = Gm;
        g.AdditionalAreaLeft = left; g.AdditionalAreaRight = right; g.CCTV = cctv; g.Turnstile = turnstile;
        // A count of 1 makes this GenerateBills call bill at once.
        g.ShopIncome3Days = income; g.DaysBeforeBills = 1;
        Scenes.Bills.GenerateBills();
        var bills = Scenes.Bills.ActiveBillsList.ToDictionary(b => b.Bill.BillType, b => b.Bill.Cost);
        Assert.Equal(electricity, bills[BillType.Electricity]);
        Assert.Equal(area, bills[BillType.Square]);
        Assert.Equal(tax, bills[BillType.Tax]);
        // Billing empties the three-day income and restarts the three-day count.
        Assert.Equal(0, g.ShopIncome3Days);
        Assert.Equal(3, g.DaysBeforeBills);
    }

    [Fact]
    public void AnExpiredBillDoublesOnceIntoTheDebtAndPayingNeedsTheMoney()
    {
        StartGame();
        Gm.DaysBeforeBills = 1;
        Gm.ShopIncome3Days = 20000;   // a tax of 1000$
        Scenes.Bills.GenerateBills();
        var electricity = Scenes.Bills.ActiveBillsList[0];   // 45$, 3 days to pay; the first card
        TurnOnComputer();
        App("Bills");
        // Three days use up the electricity bill's three days to pay, so it expires and doubles
        // from 45 to 90.
        for (int d = 0; d < 3; d++) NextDay();
        Assert.True(electricity.Bill.IsBillExpired);
        Assert.Equal(90, electricity.Bill.Cost);
        int debt = Scenes.Bills.ActiveBillsList.Sum(b => b.Bill.Cost);   // the doubled cost is owed
        Assert.Equal(debt, Gm.DebtValue);
        // The sum is formatted with N0, so a debt above 999 shows a group separator.
        Assert.Contains($"Bills App/Window/Expired: Expired invoices: {debt:N0}$", Screen());
        Assert.Contains("Bill Card(Clone)/Expired: Expired", Screen());
        Do($"click {UI}Desktop/Power");
        // Saving from the pause menu and reloading must keep the bills' remaining days and doubled
        // costs; the tax of 1000 comes back as 2000, although BillAmounts caps a new tax at 1500.
        SaveFromPause();
        Reload();
        Assert.Equal(2, Scenes.Bills.ActiveBillsList[2].Bill.DaysToPay);   // the area bill's 5 days, 3 gone
        Assert.Equal(2000, Scenes.Bills.ActiveBillsList[1].Bill.Cost);   // doubled, not capped again
        for (int d = 0; d < 3; d++) NextDay();
        electricity = Scenes.Bills.ActiveBillsList[0];
        // Three more days do not double the expired bill again, so its cost stays 90.
        Assert.Equal(90, electricity.Bill.Cost);
        TurnOnComputer();
        App("Bills");

        // With one dollar less than the 90$ bill, Pay must change nothing and keep the card; with
        // exactly 90, it pays down to 0 and the card is destroyed, so it compares equal to null.
        Gm.Money = 89;
        Do($"click {Kit.PathOf(electricity.transform)}/Pay", "wait 1.5");
        Assert.Equal(89, Gm.Money);
        Assert.True(electricity != null);
        Gm.Money = 90;
        Do($"click {Kit.PathOf(electricity.transform)}/Pay", "wait 1.5");
        Assert.Equal(0, Gm.Money);
        Assert.True(electricity == null);
        Assert.Equal(Scenes.Bills.ActiveBillsList.Sum(b => b.Bill.Cost), Gm.DebtValue);
    }

    [Fact]
    public void HireATellerAndDismissHim()
    {
        OpenComputer("look Interior/Cashbox", "hold F 1.5", "look Interior/Floor");   // its repair puts the cashbox in place
        App("Hire");
        Assert.Contains(UI + "Hire App/Cards/Anna/Name: Anna, 24 y.o", Screen());
        Do($"click {UI}Hire App/Cards/Anna/Hire", "wait 0.5");
        Assert.Equal("Anna", Gm.CashboxTeller.TellerName);
        // Hiring Anna costs 50$, taking the money from 500 to 450.
        Assert.Equal(450, Gm.Money);
        Assert.Contains("Employee", Steamworks.SteamUserStats.UnlockedAchievements);
        Assert.True(Scenes.Tasks.TasksData.TasksList[7].IsTaskCompleted);   // "Hire a teller"
        Assert.Contains(UI + "Hire App/Cards/Anna/Hire/Text: Dismiss", Screen());
        // The same button now dismisses her and clears the cashbox's teller.
        Do($"click {UI}Hire App/Cards/Anna/Hire", "wait 0.5");
        Assert.Null(Gm.CashboxTeller);
    }

    [Theory]
    [InlineData("money", "Not enough money.")]
    [InlineData("cashbox", "You need a cashbox first.")]
    [InlineData("taken", "The cashbox already has a teller.")]
    public void HiringIsRefused(string lacking, string notification)
    {
        // Each case lacks one thing: "money" cuts Money to 10, "cashbox" skips the repair and
        // destroys the cashbox, and "taken" first gives the cashbox the second teller.
        OpenComputer(lacking == "cashbox" ? new string[0] : new[] { "look Interior/Cashbox", "hold F 1.5", "look Interior/Floor" });
        // Destroy takes effect at the frame's end, so the wait lets the removal happen before the
        // app opens.
        if (lacking == "cashbox") { Object.Destroy(Find("Interior/Cashbox")); Do("wait 0.1"); }
        if (lacking == "money") Gm.Money = 10;
        if (lacking == "taken") Gm.CashboxTeller = Gm.Tellers[1];
        App("Hire");
        Do($"click {UI}Hire App/Cards/Anna/Hire", "wait 0.5");
        // In every case Anna, the first teller, stays unhired and a notification names the reason.
        Assert.False(Gm.Tellers[0].IsTellerHired);
        Assert.Contains("Notification(Clone)/Text: " + notification, Screen());
    }

    [Fact]
    public void MyShopShowsTheShopAndWithdrawsTheCashbox()
    {
        OpenComputer();
        Gm.CashboxMoney = 120;
        App("My Shop");
        var screen = Screen();
        Assert.Contains(UI + "My Shop App/Shop Name: Shop", screen);
        Assert.Contains(UI + "My Shop App/Closed: Closed", screen);
        Assert.Contains(UI + "My Shop App/Cashbox: 120 $", screen);
        Assert.Contains(UI + "My Shop App/Income All: 120 $", screen);
        Assert.Contains(UI + "My Shop App/No Teller: No teller hired", screen);
        // Withdraw moves the cashbox's 120 into Money (500 + 120 = 620) and empties the cashbox,
        // while the all-time income keeps its 120.
        Do($"click {UI}My Shop App/Withdraw");
        Assert.Equal(620, Gm.Money);
        Assert.Equal(0, Gm.CashboxMoney);
        Assert.Equal(120, Gm.ShopIncomeAll);
        // A teller set directly shows up once the app is reopened, replacing the no-teller line.
        Gm.CashboxTeller = Gm.Tellers[0];
        Do($"click {UI}My Shop App/Close", "wait 0.3");
        App("My Shop");
        Assert.Contains(UI + "My Shop App/Teller/Name: Anna", Screen());
        Assert.DoesNotContain("No teller hired", Screen());
    }

    [Fact]
    public void ReviewsKeepTheLastThreeAndTheRating()
    {
        OpenComputer();
        App("Reviewer");
        Assert.Contains(UI + "Reviewer App/Empty: No reviews yet", Screen());
        Do($"click {UI}Reviewer App/Close", "wait 0.3");
        // Four reviews are added with ids 0 to 3, each with a first argument of 1, and only the
        // last three stay.
        for (int i = 0; i < 4; i++) ReviewerApp.Instance.AddNewReview(1, i);
        Do("wait 0.1");
        App("Reviewer");
        Assert.Equal(3, Find(UI + "Reviewer App/Reviews").transform.childCount);
        Assert.Equal(new[] { 1, 2, 3 }, ReviewerApp.Instance.LastReviews.Select(r => r.ReviewID));   // the oldest went
        var rating = Gm.ReviewerSystemData.ShopRating;
        // The bounds expect the rating to start at 0.05, with each of the four reviews adding
        // between 0.01 and 0.03, plus 0.001 of slack.
        Assert.InRange(rating, 0.05f + 4 * 0.01f - 0.001f, 0.05f + 4 * 0.03f + 0.001f);
        Assert.Contains($"{UI}Reviewer App/Rating: Rating: {rating}", Screen());
        // The first star fills by rating / 0.2, so 0.2 of rating fills one whole star.
        Assert.Equal(rating / 0.2f, Find(UI + "Reviewer App/Stars/Star 1").GetComponent<Image>().fillAmount, 3);
        Assert.Contains("Review(Clone)/Value: +", Screen());
    }

    [Fact]
    public void PaintingChargesAndRecoloursTheChosenRoom()
    {
        OpenComputer();
        App("Painter");
        Assert.Contains(UI + "Painter App/Rooms/Left Room/Blocked: Buy this area first", Screen());
        // The left area is not bought in a new game, so its room button is disabled.
        Assert.False(Find(UI + "Painter App/Rooms/Left Room").GetComponent<Button>().enabled);
        Do($"click {UI}Painter App/Rooms/Main Room");
        Assert.Contains(UI + "Painter App/Colours/Room: Room: Main", Screen());
        Assert.Contains(UI + "Painter App/Colours/Cards/Colour 1/Paint/Text: Used", Screen());
        // Colour 4 is locked, so its click must cost nothing. Colour 3 costs 150, taking Money
        // from 500 to 350, and it repaints only the main room while the warehouse keeps its grey.
        Do($"click {UI}Painter App/Colours/Cards/Colour 4/Paint", $"click {UI}Painter App/Colours/Cards/Colour 3/Paint");   // 4 is locked
        Assert.Equal(500 - 150, Gm.Money);
        Assert.Equal(3, Scenes.Paint.MainRoomWallID);
        Assert.Equal((Color)new Color32(241, 196, 15, 255), Scenes.Paint.MainRoomMaterial.color);
        Assert.Equal((Color)new Color32(149, 165, 166, 255), Scenes.Paint.WareHouseMaterial.color);
        Assert.Contains(UI + "Painter App/Colours/Cards/Colour 3/Paint/Text: Used", Screen());
        Assert.Contains(UI + "Painter App/Colours/Cards/Colour 1/Paint/Text: PAINT", Screen());

        // With 10$ the colour 2 click must fail, leaving both Money and the wall id unchanged.
        Gm.Money = 10;
        Do($"click {UI}Painter App/Colours/Cards/Colour 2/Paint");
        Assert.Equal(10, Gm.Money);
        Assert.Equal(3, Scenes.Paint.MainRoomWallID);
    }

    [Theory]
    [InlineData(true, 50 * 4)]
    [InlineData(false, 0)]
    public void AChestWinPaysFourTimesTheBet(bool win, int paid)
    {
        OpenComputer();
        App("Chests");
        Do($"click {UI}Chests App/Chests/Chest 1");
        Assert.Equal(0, Gm.ChestsAppLoses);   // no pick before the shuffle
        // The 50 bet is taken at once, and the chests are disabled while they shuffle.
        Do($"click {UI}Chests App/Bets/Bet 50");
        Assert.Equal(450, Gm.Money);
        Assert.False(Find(UI + "Chests App/Chests/Chest 1").GetComponent<Button>().enabled);
        // After 1.6 seconds the game is in the Playing state and a chest can be picked.
        Do("wait 1.6");
        var chests = Find(UI + "Chests App").GetComponent<ChestsApp>();
        Assert.Equal(ChestsApp.GameState.Playing, chests.CurGameState);
        int winner = (int)Kit.Get(chests, "_winChestID");
        // winner % 6 + 1 is the next of the six chests, wrapping 6 to 1, so it never equals the
        // winner. A win pays 4 × 50 = 200 on top of 450, while a loss keeps 450.
        Do($"click {UI}Chests App/Chests/Chest {(win ? winner : winner % 6 + 1)}", "wait 2.1");
        Assert.Equal(450 + paid, Gm.Money);
        Assert.Equal(win ? 1 : 0, Gm.ChestsAppWins);
        Assert.Equal(win ? 0 : 1, Gm.ChestsAppLoses);
        Assert.Contains($"{UI}Chests App/Win Amount: {(win ? "+200 $" : "-50 $")}", Screen());
    }

    [Fact]
    public void UpgradesNeedTheirPrerequisiteAndSwitchTheirObjectsOn()
    {
        OpenComputer();
        Gm.Money = 10000;
        App("Upgrades");
        const string cards = UI + "Upgrades App/Cards/";
        // Area Right stays unavailable until Area Left is bought, and Markup 3 is also unavailable
        // at the start.
        Assert.Contains(cards + "Area Right/Not Available: Needs the previous upgrade", Screen());
        Assert.Contains(cards + "Markup 3/Not Available", Screen());
        Assert.Contains(cards + "CCTV/Buy/Text: 400$", Screen());

        // The first Area Right click must be refused and the second CCTV click must not charge
        // again, so only CCTV at 400 and Area Left at 2000 are paid.
        Do($"click {cards}Area Right/Buy", $"click {cards}CCTV/Buy", $"click {cards}Area Left/Buy", $"click {cards}CCTV/Buy");
        Assert.Equal(10000 - 400 - 2000, Gm.Money);
        // Buying switches the upgrades' scene objects: CCTV and the left area's garbage come on,
        // and its Blocked object goes off.
        Assert.True(Find("Shop/Upgrades/CCTV").activeSelf);
        Assert.True(Find("Shop/Upgrades/Area Left/Garbage").activeSelf);
        Assert.False(Find("Shop/Upgrades/Area Left/Blocked").activeSelf);
        Assert.Contains(cards + "CCTV/Completed: Bought", Screen());
        Do($"click {UI}Upgrades App/Close", "wait 0.3");
        Gm.Money = 1600;
        App("Upgrades");
        Assert.DoesNotContain(cards + "Area Right/Not Available", Screen());

        // Markup 2 costs 1500, leaving 100 of the 1600, which is too little for the barker's 1000,
        // so the barker stays unbought.
        Do($"click {cards}Markup 2/Buy", $"click {cards}Barker/Buy");
        Assert.Equal(2f, Gm.CurMarkupLevel);
        Assert.Equal(100, Gm.Money);   // the barker's 1000$ no longer there
        Assert.False(Gm.BarkerWorker);
    }
}
