/*
 * Exercises the crate flow end to end through TestGame's UI bindings. Slots are filled directly on
 * the player's CrateData and synced to the GUI. They are then driven by Call on bound function
 * paths and checked through State, Label, Count and Value. Time passes only by shifting
 * ServerAPI_Time.Offset, so timers advance without waiting. Rewards land in
 * CrateManager.CurrentReward and RewardedCrate, analytics land in DDNA's recorded events, and
 * saves reach LocalServer only after frames run, so tests that read the stored record call Frames
 * first. Every test starts with Boot.
 */
using System;
using System.Linq;
using DeltaDNA;
using PlayerIOClient;
using Xunit;
using static TestGame;
using R = RarityDefinition.RarityType;

public class CrateTests
{
    static Player P { get { return TestGame.Player; } }
    static CrateManager Manager { get { return Singleton<CrateManager>.Instance; } }
    static CrateDefinition Def(string id) { return GameData<GameData_Crates>.Instance.GetCrate(id); }
    static string Rewarded() { return Manager.RewardedCrate.CrateType.Id; }
    /// <summary>
    /// Reads one named part of the player's record as LocalServer stored it, keyed by the player's
    /// Id. It sees a change only after a save has run.
    /// </summary>
    static DatabaseObject Saved(string part) { return LocalServer.GetObject("PlayerObjects", P.Id).GetObject(part); }
    /// <summary>
    /// Adds to the shared clock offset rather than setting it, so calls accumulate: Later(900)
    /// moves fifteen minutes past wherever the clock already stood.
    /// </summary>
    static void Later(double seconds) { ServerAPI_Time.Offset += TimeSpan.FromSeconds(seconds); }
    /// <summary>
    /// Builds a binding path for one slot member, e.g. Slot(1, "Open") gives
    /// "CrateManager/Crates[1].Open".
    /// </summary>
    static string Slot(int i, string name) { return "CrateManager/Crates[" + i + "]." + name; }
    static string SlotState(int i) { return State(Slot(i, "PendingCrateState")); }
    /// <summary>
    /// Totals card copies across all owned cards rather than counting distinct cards, matching how
    /// rewards are summed by NumberOfCards below.
    /// </summary>
    static int Owned() { return P.OwnedCards.Sum(c => c.NumberOfCards); }

    static void Put(int slot, string id, int arena = 1)
    {
        // Writes a PendingCrate straight into the slot array for the given arena, without going
        // through any earning path.
        P.CrateData.CrateSlots[slot] = new PendingCrate(Def(id), arena);
        // Resyncs the GUI so the bound slot views reflect the new slot before any State or Label
        // read.
        GUICrateManager.Instance.SyncCrates();
    }

    static BundleItemIAP Bundle(int premium, int supplies, string crate)
    {
        BundleItemIAP b = new BundleItemIAP { Id = "B", PremiumAmount = premium, SuppliesAmount = supplies, RewardedCrate = crate, StoreIdentifier = "b" };
        // The CRC is taken from the values set just above, so changing an amount afterwards makes
        // the purchase fail, as the tamper test relies on.
        b.InitialiseCRC();
        return b;
    }

    [Fact]
    public void SlotsShowTheirStatesAndLabelsAndOpenOneAtATime()
    {
        Boot();
        // Slot 1 holds a Silver crate from arena 2; slot 3 is never filled, so it reads Empty.
        Put(0, "Wooden");
        Put(1, "Silver", 2);
        Assert.Equal("Empty", SlotState(3));
        Assert.Equal("ReadyToOpen", SlotState(0));
        Assert.Equal("Wooden Crate", Label(Slot(0, "Name")));
        Assert.Equal(GUIArenaManager.Instance.GetArena(2).ArenaName, Label(Slot(1, "ArenaName")));
        Assert.Equal("15m 00s", Label(Slot(0, "TimeRemaining")));
        Assert.Equal("6", Label(Slot(0, "PurchaseHurryCost")));
        Assert.Equal("10", Label(Slot(0, "PurchaseCost")));
        Assert.Equal("At least 2 rare", Label(Slot(1, "RareCardQuantity")));

        Call(Slot(0, "Open"));
        // Only one crate opens at a time: the second Open is held back, leaving slot 1 as
        // OpeningOther rather than Opening.
        Call(Slot(1, "Open"));
        Assert.Equal("Opening", SlotState(0));
        Assert.Equal("OpeningOther", SlotState(1));
        // 900 seconds matches the "15m 00s" shown for the Wooden crate, so slot 0 finishes and
        // slot 1 may then be opened.
        Later(900);
        Assert.Equal("ReadyToCollect", SlotState(0));
        Call(Slot(1, "Open"));
        Assert.Equal("Opening", SlotState(1));
    }

    [Fact]
    public void CollectGrantsTheRewardSavesItAndRecordsOpenCrate()
    {
        Boot();
        Put(0, "Wooden");
        Call(Slot(0, "Open"));
        Later(900);
        // Captured before Collect so the increases can be compared with the summed CurrentReward
        // entries.
        int supplies = P.Currency.Supplies, cards = Owned();
        Call(Slot(0, "Collect"));
        Assert.Equal("Empty", SlotState(0));
        Assert.Equal(supplies + Manager.CurrentReward.Sum(r => r.Supplies), P.Currency.Supplies);
        Assert.Equal(cards + Manager.CurrentReward.Where(r => r.Card != null).Sum(r => r.Card.NumberOfCards), Owned());
        Assert.Equal("Wooden", DDNA.Instance.RecordedEvents.Last(e => e.Name == "openCrate").GetParam("productID"));
        // The save reaches LocalServer only after frames run; an emptied slot is stored with no
        // Slot0 object.
        Frames(3);
        Assert.Null(Saved("Crates").GetObject("Slot0"));
    }

    [Fact]
    public void PurchaseHurryCollectsForGoldAndIsRefusedWithoutEnough()
    {
        Boot();
        Put(0, "Silver");
        Call(Slot(0, "Open"));
        int cost = int.Parse(Label(Slot(0, "PurchaseHurryCost")));
        // One gold short of the displayed cost: the hurry is refused and neither the slot state
        // nor the gold changes.
        P.Currency.Premium = cost - 1;
        Call(Slot(0, "PurchaseHurry"));
        Assert.Equal("Opening", SlotState(0));
        Assert.Equal(cost - 1, P.Currency.Premium);
        // At exactly the cost the crate is collected at once and all the gold is spent, leaving 0.
        P.Currency.Premium = cost;
        Call(Slot(0, "PurchaseHurry"));
        Assert.Equal("Empty", SlotState(0));
        Assert.Equal(0, P.Currency.Premium);
        Assert.Equal("Silver", Rewarded());
    }

    [Fact]
    public void ShopListsDisplayInShopCratesAndPurchaseBuysForGold()
    {
        Boot();
        // The shop lists three crates. The first costs 40 gold, so 100 leaves 60, and the bought
        // crate becomes the rewarded Silver.
        Assert.Equal(3, Count("CrateManager.PurchasableCrates"));
        Assert.Equal("Giant", Label("CrateManager/PurchasableCrates[2].Id"));
        Assert.Equal("40", Label("CrateManager/PurchasableCrates[0].PurchaseCost"));
        P.Currency.Premium = 100;
        Call("CrateManager/PurchasableCrates[0].Purchase");
        Assert.Equal(60, P.Currency.Premium);
        Assert.Equal("Silver", Rewarded());
    }

    [Fact]
    public void SelectSharesTheSlotWithTheSelectedView()
    {
        Boot();
        Put(2, "Gold");
        // SelectedCrate[0] shows slot 2 itself, so opening it from the selected view changes the
        // slot's own state.
        Call(Slot(2, "Select"));
        Assert.Equal("Gold Crate", Label("CrateManager/SelectedCrate[0].Name"));
        Call("CrateManager/SelectedCrate[0].Open");
        Assert.Equal("Opening", SlotState(2));
    }

    [Fact]
    public void FreeCrateCountsUpToTwoPendingAndRestartsItsTimerOnCollect()
    {
        Boot();
        Assert.Equal("1", State("FreeCrate.CratesAvailable"));
        Assert.Equal("4h 00m", Label("FreeCrate.TimeTillAvailable"));
        // Twelve hours would cover three 4-hour periods, but the count stops at 2 and the timer
        // reads 0s.
        Later(12 * 3600);
        Assert.Equal("2", State("FreeCrate.CratesAvailable"));
        Assert.Equal("0s", Label("FreeCrate.TimeTillAvailable"));
        // Collecting one drops the count to 1 and restarts the full 4h timer.
        Call("FreeCrate.Collect");
        Assert.Equal("1", State("FreeCrate.CratesAvailable"));
        Assert.Equal("4h 00m", Label("FreeCrate.TimeTillAvailable"));
        Assert.Equal("Free", Rewarded());
    }

    [Fact]
    public void PromoCrateRunsOnlyFromItsUnlockArena()
    {
        Boot();
        // Disabled in arena 1; raising the rating's arena to 2 enables it without any other call.
        Assert.Equal("Disabled", State("PromoCrate.IsOwned"));
        P.PlayerRating.Arena = 2;
        Assert.Equal("Enabled", State("PromoCrate.IsOwned"));
        Call("PromoCrate.Collect");
        Assert.Equal("0", State("PromoCrate.CratesAvailable"));
        Assert.Equal("8h 00m", Label("PromoCrate.TimeTillAvailable"));
        Assert.Equal("Promo", Rewarded());
    }

    [Fact]
    public void PromoCrate2IsCollectedOnceAndShownAsTheRewardedCrate()
    {
        Boot();
        Assert.Equal("Disabled", State("CrateManager.RewardedCrate"));
        Call("PromoCrate2.Collect");
        Assert.Equal("Disabled", State("PromoCrate2.IsAvailable"));
        Assert.Equal("Enabled", State("CrateManager.RewardedCrate"));
        Assert.Equal("Welcome Gift Crate", Label("CrateManager/RewardedCrate[0].Name"));
        // One reward row per CurrentReward entry; the first row's quantity label reads x100.
        Assert.Equal(Manager.CurrentReward.Count, Count("CrateManager.CreateRewards"));
        Assert.Equal("x100", Label("CrateManager/CreateRewards[0].Quantity"));
        int supplies = P.Currency.Supplies;
        // A second Collect adds no supplies, showing the gift is given only once.
        Call("PromoCrate2.Collect");
        Assert.Equal(supplies, P.Currency.Supplies);
    }

    [Fact]
    public void ReinforcementStarsAndValuesFollowTheEarnedStars()
    {
        Boot();
        // Loads reinforcement state straight from a DatabaseObject: 7 collected, last result 2,
        // one pending. The bar then runs from 7 − 2 = 5 up to 7, with 2 stars earned.
        P.CrateData.ReinforcementsReward.Load(new DatabaseObject().Set("CollectedCount", 7).Set("LastBattleResult", 2).Set("NumberPending", 1));
        Assert.Equal(5f, Value("CrateManager.ReinforcementStart"));
        Assert.Equal(7f, Value("CrateManager.ReinforcementEnd"));
        Assert.Equal("2", State("CrateManager.ReinforcementStarsEarned"));
        Call("ReinforcementsCrate.Collect");
        Assert.Equal("Disabled", State("ReinforcementsCrate.ReadyForCollection"));
        Assert.Equal("0", State("CrateManager.ReinforcementStarsEarned"));
        Assert.Equal("Reinforcements", Rewarded());
        // After ClearReinforcementState the start catches up with the end value, 7.
        Call("CrateManager.ClearReinforcementState");
        Assert.Equal(7f, Value("CrateManager.ReinforcementStart"));
    }

    /// <summary>
    /// Opening a Silver crate raises the reminder. Accepting stores the consent and schedules two
    /// notifications; dismissing schedules none.
    /// </summary>
    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 0)]
    public void NotificationReminderShowsForALongOpeningCrateUntilAnswered(bool accept, int reminders)
    {
        Boot();
        Put(0, "Silver");
        Call(Slot(0, "Open"));
        Assert.Equal("Enabled", State("CrateManager.NotificationReminderToDisplay"));
        Call(accept ? "CrateManager.AcceptNotifications" : "CrateManager.DismissNotifications");
        Assert.Equal("Disabled", State("CrateManager.NotificationReminderToDisplay"));
        Assert.Equal(accept, P.MobileNotificationsData.CrateNotificationsAccepted);
        Assert.Equal(reminders, Singleton<NotificationSystem>.Instance.ScheduledTimes.Count);
    }

    [Fact]
    public void BundleIsGrantedOncePerStoreTransactionSavedThenAcknowledged()
    {
        Boot();
        int premium = P.Currency.Premium, supplies = P.Currency.Supplies;
        BundleItemIAP bundle = Bundle(500, 1000, "Silver");
        string tx = Guid.NewGuid().ToString("N");
        // CollectReward before any purchase has nothing to grant.
        Call("BundleIAPManager.CollectReward");
        // A simulated purchase alone grants nothing; premium is unchanged until CollectReward
        // runs.
        Store.Instance.SimulatePurchaseForTest(bundle, tx, 1);
        Assert.Equal(premium, P.Currency.Premium);
        Call("BundleIAPManager.CollectReward");
        // The same transaction id arrives a second time before collecting, yet premium rises by
        // 500 only once.
        Store.Instance.SimulatePurchaseForTest(bundle, tx, 1);
        Call("BundleIAPManager.CollectReward");
        Assert.Equal(premium + 500, P.Currency.Premium);
        Assert.True(P.Currency.Supplies >= supplies + 1000 + 40);
        Assert.Equal("Silver", Rewarded());
        // Until frames run, the purchase stays in the awaiting-completion list.
        Assert.Contains(Store.Instance.PurchasesAwaitingCompletion, p => p.TransactionId == tx);

        // After frames the purchase is completed exactly once, and the saved premium matches the
        // granted total.
        Frames(3);
        Assert.Equal(1, Store.Instance.CompletedPurchases.Single(p => p.TransactionId == tx).CompletedCount);
        Assert.Equal(premium + 500, Saved("Currency").GetInt("Premium"));
        Call("BundleIAPManager.CollectReward");
        Assert.Equal(premium + 500, P.Currency.Premium);
        string silver = Guid.NewGuid().ToString("N"), wooden = Guid.NewGuid().ToString("N");
        // Two bundles bought back to back are both completed by a single CollectReward.
        Store.Instance.SimulatePurchaseForTest(Bundle(0, 0, "Silver"), silver, 1);
        Store.Instance.SimulatePurchaseForTest(Bundle(0, 0, "Wooden"), wooden, 1);
        Call("BundleIAPManager.CollectReward");
        Frames(3);
        Assert.Equal(2, Store.Instance.CompletedPurchases.Count(p => p.TransactionId == silver || p.TransactionId == wooden));
    }

    /// <summary>
    /// In these rows the main sprite is the crate art when a crate is included, gold art when only
    /// premium is included, and the supplies truck otherwise. Premium is multiplied by the count
    /// (300 × 2 gives "600"), and supplies use thousands separators ("15,000").
    /// </summary>
    [Theory]
    [InlineData(500, 1000, "Silver", 1, "Crate_Silver_Art", "500", "1,000", "Silver Crate")]
    [InlineData(300, 0, null, 2, "Gold_Bag_Art", "600", "0", "")]
    [InlineData(0, 15000, null, 1, "Supplies_Truck_Art", "0", "15,000", "")]
    public void BundleRewardLabelsAndSpritesFollowThePurchasedItems(int premium, int supplies, string crate, int count, string sprite, string premiumLabel, string suppliesLabel, string crateName)
    {
        Boot();
        Store.Instance.SimulatePurchaseForTest(Bundle(premium, supplies, crate), Guid.NewGuid().ToString("N"), count);
        string name;
        Assert.Equal(sprite, UIMappings.Resolve("BundleIAPManager.PurchasedItemMainReward", out name).GetSprite(name));
        Assert.Equal(premiumLabel, Label("BundleIAPManager.PurchasedItemPremium"));
        Assert.Equal(suppliesLabel, Label("BundleIAPManager.PurchasedItemSupplies"));
        Assert.Equal(crateName, Label("BundleIAPManager.PurchasedItemReward1String"));
    }

    [Fact]
    public void TamperedBundleAndCrateFailTheirCRCCheck()
    {
        Boot();
        int premium = P.Currency.Premium;
        BundleItemIAP bundle = Bundle(500, 1000, "Silver");
        // PremiumAmount is changed after InitialiseCRC, so the purchase is refused, nothing is
        // queued and premium stays as it was.
        bundle.PremiumAmount = 100000;
        string tx = Guid.NewGuid().ToString("N");
        Assert.False(Store.Instance.SimulatePurchaseForTest(bundle, tx, 1));
        Call("BundleIAPManager.CollectReward");
        Assert.Equal(premium, P.Currency.Premium);
        Assert.DoesNotContain(Store.Instance.PurchasesAwaitingCompletion, p => p.TransactionId == tx);
        Put(0, "Wooden");
        // The crate's arena data is changed after load. Opening then fails, the slot stays
        // ReadyToOpen and a playerError event is recorded.
        Def("Wooden").GetCrateArenaData(0).SuppliesMax = 5000;
        Call(Slot(0, "Open"));
        Assert.Equal("ReadyToOpen", SlotState(0));
        Assert.Contains(DDNA.Instance.RecordedEvents, e => e.Name == "playerError");
    }

    [Theory]
    [InlineData("Wooden", 1, 0, 0, 0)]
    [InlineData("Gold", 2, 5, 1, 0)]
    [InlineData("Giant", 1, 9, 0, 0)] // no epic card unlocks by arena 1: the epic minimum comes as rares
    [InlineData("Giant", 4, 18, 4, 1)]
    public void RewardIsDrawnFromTheCratesArenaDataAndTheCardsUpToThatArena(string id, int arena, int rarePlus, int epicPlus, int legendary)
    {
        Boot();
        // GetCrateArenaData is zero-based, so arena 1 reads index 0.
        CrateArenaData data = Def(id).GetCrateArenaData(arena - 1);
        Manager.GenerateReward(Def(id), arena, false);
        Card[] cards = Manager.CurrentReward.Where(r => r.Card != null).Select(r => r.Card).ToArray();
        // atLeast counts copies at or above a rarity, relying on RarityType being ordered Common,
        // Rare, Epic, Legendary; atLeast(Common) is therefore the total card count.
        Func<R, int> atLeast = r => cards.Where(c => c.CardDefinition.RarityDefinition.Rarity >= r).Sum(c => c.NumberOfCards);
        Assert.InRange(Manager.CurrentReward.Sum(r => r.Supplies), data.SuppliesMin, data.SuppliesMax);
        Assert.InRange(atLeast(R.Common), data.TotalMinCards, data.TotalMaxCards);
        Assert.All(cards, c => Assert.InRange(c.CardDefinition.ArenaUnlockDefinition.Arena, 0, arena));
        Assert.True(atLeast(R.Rare) >= rarePlus && atLeast(R.Epic) >= epicPlus && atLeast(R.Legendary) >= legendary);
        GameEvent e = DDNA.Instance.RecordedEvents.Last(ev => ev.Name == "openCrate");
        // rareLooted counts rares alone, so copies of epic and above are subtracted; epicLooted
        // likewise excludes legendaries.
        Assert.Equal(atLeast(R.Rare) - atLeast(R.Epic), e.GetParam("rareLooted"));
        Assert.Equal(atLeast(R.Epic) - atLeast(R.Legendary), e.GetParam("epicLooted"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(30, 1)]
    [InlineData(172800, 511)] // past the last point the last slope goes on
    public void HurryCostFollowsTheTimeGoldCurveRoundedUp(long seconds, int gold)
    {
        Boot();
        // Costs round up: 30 seconds already costs 1 gold.
        Assert.Equal(gold, CurveData<CurveData_TimeGoldCost>.Instance.GetTimeCostInGold(seconds));
    }

    [Fact]
    public void OpeningCratesAndTimersComeBackFromTheSave()
    {
        Boot();
        Put(0, "Silver");
        Call(Slot(0, "Open"));
        // The crate is opened, 100 seconds pass and a save is requested. The stored Crates object
        // is then loaded into a fresh PlayerData, and the slot must still be opening with the same
        // time left.
        Later(100);
        P.RequestSave();
        Frames(3);
        PlayerData loaded = new PlayerData();
        loaded.Load(Saved("Crates"));
        Assert.True(loaded.CrateSlots[0].Opening);
        Assert.Equal(P.CrateData.CrateSlots[0].TimeTillOpen, loaded.CrateSlots[0].TimeTillOpen);
    }
}
