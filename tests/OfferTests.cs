/*
 * Drives the special-offer system against the server clock. At sets ServerAPI_Time.Offset to a
 * given UTC time and reloads the promotional seasons table, which chooses the current and next
 * season as it loads; Frames then lets the managers react. Offers are unlocked or activated
 * through SpecialOffersManager and checked through the player's SpecialOffersData, tab attractor
 * data and purchases, as well as through UI bindings. Purchases go through
 * Store.SimulatePurchaseForTest with CRC-initialised IAP items, and saved data is read back from
 * LocalServer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DeltaDNA;
using PlayerIOClient;
using Xunit;

public class OfferTests
{
    static SpecialOffersManager Offers => Singleton<SpecialOffersManager>.Instance;
    static SpecialOffersPlayerData Data => TestGame.Player.SpecialOffersData;
    static PlayerTabAttractorsData Tabs => TestGame.Player.TabAttractorsData;
    static PlayerPurchases Bought => TestGame.Player.Purchases;
    static GameData_SpecialOffers Table => GameData<GameData_SpecialOffers>.Instance;
    static GameData_PromotionalSeasons Seasons => GameData<GameData_PromotionalSeasons>.Instance;

    /// <summary>
    /// Parses as UTC and keeps the result in UTC, so times do not depend on the machine's time
    /// zone.
    /// </summary>
    static DateTime Utc(string time) => DateTime.Parse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

    // Moves the server clock; seasons are picked as their table loads, so it is loaded again.
    static void At(string time, string seasonsJson = null)
    {
        // Sets rather than adds the offset: the target minus the real current UTC, so the server
        // clock reads the target time regardless of earlier moves.
        ServerAPI_Time.Offset = Utc(time) - DateTime.UtcNow;
        // With no JSON given, the seasons file copied next to the test binaries is loaded.
        Seasons.LoadFromJson(seasonsJson ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "PromotionalSeasons.json")));
    }

    static SpecialOffersItem Item(string group, string id) => Table.GetGroup(group).GetItem(id);
    static string[] Ids(IEnumerable<SpecialOffersItem> items) => items.Select(i => i.Id).ToArray();
    /// <summary>
    /// Ids of the group's items that are available and not yet purchased, in table order.
    /// </summary>
    static string[] Available(string group) => Ids(Data.GetAvailableButNotPurchased(Table.GetGroup(group)));

    [Fact]
    public void SeasonalOffersFollowTheCurrentSeason()
    {
        TestGame.Boot();
        At("2026-12-20 12:00");
        TestGame.Frames(1);
        Assert.Equal(new[] { "WinterGold", "WinterCrate" }, Ids(Data.SeasonalItems));
        At("2027-02-10 12:00");
        TestGame.Frames(1);
        Assert.Equal("ChineseNewYear", Data.ActivePromotionalSeason);
        // An active season with no listed items gives an empty list; later, with no active season,
        // the list is null.
        Assert.Empty(Data.SeasonalItems);
        At("2027-01-10 12:00");
        TestGame.Frames(1);
        Assert.Null(Data.SeasonalItems);
    }

    [Fact]
    public void CardPromotionsAreOfferedOnlyDuringTheirPeriod()
    {
        TestGame.Boot();
        At("2026-12-18 12:00");
        TestGame.Frames(1);
        // Card promotions are listed only within their period; a day later the list is empty.
        Assert.Equal(new[] { "CardPromoCommon", "CardPromoRare" }, Ids(Data.CardItems));
        Assert.Equal(4.0f, TestGame.Value("SpecialOffersManager.Items"));
        At("2026-12-19 12:00");
        TestGame.Frames(1);
        Assert.Empty(Data.CardItems);
    }

    [Fact]
    public void ArenaPromotionUnlocksTheaterPromosAndActivatesTheNewArenasOnChange()
    {
        TestGame.Boot();
        // Without the activate flag, ArenaPromotion only unlocks the promos up to that arena and
        // sets no current offer.
        Offers.ArenaPromotion(3, false);
        Assert.Null(Offers.CurrentOffer);
        Assert.Equal(new[] { "TheaterPromo2", "TheaterPromo3" }, Available("TheaterPromo"));
        Assert.Equal(new[] { "EpicCrateSmall", "EpicCrateLarge" }, Available("EpicCrateOffer"));

        Offers.ArenaPromotion(4, true);
        Assert.Equal("TheaterPromo4", Offers.CurrentOffer.Id);
        // Activating makes the new arena's promo current for two days; the five-second margin
        // covers time spent while the test runs. The store attractor is raised to High.
        Assert.InRange(Offers.CurrentOfferTimeRemaining, 2 * 86400 - 5, 2 * 86400);
        Assert.Equal("High", TestGame.State("TabAttractors.HighestPriorityStore"));
    }

    [Fact]
    public void DebugCallsClearTheOfferLockOrUnlockAllAndUnpurchaseAll()
    {
        TestGame.Boot();
        Offers.DebugLockAll(false);
        Assert.Equal(3, Available("TheaterPromo").Length);
        Offers.ArenaPromotion(2, true);
        Offers.DebugClearActive();
        Assert.Null(Offers.CurrentOffer);
        Assert.Equal("Disabled", TestGame.State("SpecialOffersManager.HasActiveOffer"));
        Offers.DebugLockAll(true);
        Assert.Empty(Available("TheaterPromo"));
        Assert.Equal(2, Available("StarterPack").Length);
        Bought.AddIAPPurchase("offer_starter_pack_2");
        Offers.DebugUnpurchaseAll();
        Assert.False(Bought.HasPurchasedIAP("offer_starter_pack_2"));
    }

    [Fact]
    public void OfferIAPIsGrantedOnceThroughAPaidStorePurchaseWithAValidCRCAndSeasonalOnesNeverCountAsBought()
    {
        TestGame.Boot();
        SpecialOffersIAP iap = new SpecialOffersIAP { Id = "offer_starter_pack_1", PremiumAmount = 250, RewardedCrate = "Silver", RewardedCrateArena = -1, StoreIdentifier = "com.game.starter1" };
        iap.InitialiseCRC();
        TestGame.Frames(5);
        int premium = TestGame.Player.Currency.Premium;
        // Both purchases are accepted with different transaction ids, yet premium rises by 250
        // only once for this offer, and a single transaction event records the store identifier.
        Assert.True(Store.Instance.SimulatePurchaseForTest(iap, Guid.NewGuid().ToString()));
        Assert.True(Store.Instance.SimulatePurchaseForTest(iap, Guid.NewGuid().ToString()));
        Assert.Equal(premium + 250, TestGame.Player.Currency.Premium);
        Assert.True(Offers.HasBeenPurchased(Item("StarterPack", "StarterPack1")));
        // Recording a purchase of the seasonal product id does not mark the seasonal item as
        // bought.
        Bought.AddIAPPurchase("offer_winter_gold");
        Assert.False(Offers.HasBeenPurchased(Item("WinterOffers", "WinterGold")));
        Assert.Equal("com.game.starter1", DDNA.Instance.RecordedEvents.Single(e => e.Name == "transaction").Parameters["productID"]);

        SpecialOffersIAP tampered = new SpecialOffersIAP { Id = "offer_starter_pack_2", PremiumAmount = 100, RewardedCrate = "Giant" };
        tampered.InitialiseCRC();
        // The amount is changed after InitialiseCRC, so the purchase is refused and the id is
        // never recorded as purchased.
        tampered.PremiumAmount = 100000;
        Assert.False(Store.Instance.SimulatePurchaseForTest(tampered, Guid.NewGuid().ToString()));
        Assert.False(Bought.HasPurchasedIAP(tampered.Id));
    }

    [Theory]
    [InlineData("2026-12-20 12:00", "Christmas", null)]
    [InlineData("2027-01-10 12:00", null, "ChineseNewYear")]
    [InlineData("2026-06-01 12:00", null, "Halloween")]
    public void ActiveAndNextSeasonAreChosenByServerTime(string time, string current, string next)
    {
        TestGame.Boot();
        At(time);
        Assert.Equal(current, Seasons.CurrentSeason == null ? null : Seasons.CurrentSeason.Id);
        Assert.Equal(next, Seasons.NextSeason == null ? null : Seasons.NextSeason.Id);
    }

    [Fact]
    public void UnknownSeasonIdsAreIgnoredAndABadEndDateNeverActivates()
    {
        TestGame.Boot();
        // Summer is not a known season id and is skipped. Christmas has an end date that cannot be
        // parsed, so it never becomes current. Easter is the next season.
        At("2026-12-20 12:00", "[{\"Id\":\"Summer\",\"StartDate\":\"2026-12-01\",\"EndDate\":\"2027-01-01\"}," +
            "{\"Id\":\"Christmas\",\"StartDate\":\"2026-12-10\",\"EndDate\":\"soon\"}," +
            "{\"Id\":\"Easter\",\"StartDate\":\"2027-03-24\",\"EndDate\":\"2027-04-04\"}]");
        Assert.Null(Seasons.CurrentSeason);
        Assert.Equal("Easter", Seasons.NextSeason.Id);
        Assert.Equal("None", TestGame.State("PromoManager.PromotionalSeason"));
    }

    [Fact]
    public void PromoScreenCountsDownToTheSeasonThenShowsItsTimeRemaining()
    {
        TestGame.Boot();
        At("2026-12-06 23:59:30");
        // Not yet announced at the first time; a day and a half before unlocks start it is
        // announced but not yet enabled.
        Assert.Equal("Disabled", TestGame.State("PromoManager.InstantCrateAnnounced"));
        At("2026-12-08 11:59:30");
        Assert.Equal("Instant crate unlocks start in 1d 12h", TestGame.Label("PromoManager.AnnouncementCountDown"));
        Assert.Equal("Enabled", TestGame.State("PromoManager.InstantCrateAnnounced"));
        Assert.Equal("Disabled", TestGame.State("PromoManager.InstantCrateEnabled"));

        At("2026-12-31 11:59:30");
        Assert.Equal("Instant crate unlocks end in 1d 12h", TestGame.Label("PromoManager.TimeRemaining"));
        Assert.Equal("Enabled", TestGame.State("PromoManager.InstantCrateEnabled"));
        Assert.Equal("Christmas", TestGame.State("PromoManager.PromotionalSeason"));
    }

    [Fact]
    public void TabAttractorsRegisterFromFlagsAndDayWithTheHighestPriorityPerTab()
    {
        TestGame.Boot();
        At("2027-01-10 12:00");
        Tabs.NewUnitUnlocked = true;
        Tabs.UnitToPromote = true;
        Tabs.EnoughSuppliesToPromote = true;
        Singleton<TabAttractorsSystem>.Instance.RefreshTabAttractors();
        // The two unit flags give 2 unit attractors at Medium priority; the store sits at Low on
        // this day, and the alliance tab has none.
        Assert.Equal("Medium", TestGame.State("TabAttractors.HighestPriorityUnits"));
        Assert.Equal("2", TestGame.Label("TabAttractors.UnitsAttractorsNumber"));
        Assert.Equal("Low", TestGame.State("TabAttractors.HighestPriorityStore"));
        Assert.Equal("0", TestGame.Label("TabAttractors.AllianceAttractorsNumber"));
    }

    [Theory]
    [InlineData(2.0f, "2")]
    [InlineData(2.5f, "0")]
    public void AttractorIsRemovedOnlyAfterItsTabDelayAndTheClearedFlagIsSaved(float seconds, string left)
    {
        TestGame.Boot();
        TestGame.Call("TabAttractors.TurnOnAttractor_NewUnitUnlocked");
        TestGame.Call("TabAttractors.TurnOnAttractor_UnitsPromotion");
        TestGame.Frames(3);
        // A 2.0 s wait keeps both attractors and 2.5 s removes them, so the Units delay lies
        // between. The cleared NewUnitUnlocked flag reaches the saved TabAttractors object only
        // after frames run.
        Singleton<TabAttractorsSystem>.Instance.CheckAttractorDelays(TabAttractorsSystem.Tab.Units, seconds);
        TestGame.Frames(3);
        Assert.Equal(left, TestGame.Label("TabAttractors.UnitsAttractorsNumber"));
        Assert.Equal(left == "2", LocalServer.GetObject("PlayerObjects", TestGame.Player.Id).GetObject("TabAttractors").GetBool("NewUnitUnlocked"));
    }

    [Theory]
    [InlineData("TurnOnAttractor_TheaterPromo", "High", "None")]
    [InlineData("TurnOnAttractor_NewStoreItems", "Medium", "None")]
    [InlineData("TurnOnAttractor_NewUnitUnlocked", "None", "Medium")]
    [InlineData("TurnOnAttractor_UnitsPromotion", "None", "Low")]
    [InlineData("TurnOnAllAttractors", "High", "Medium")]
    public void TabScreenDebugFunctionsTurnOnTheirAttractors(string function, string store, string units)
    {
        TestGame.Boot();
        At("2027-01-12 12:00");
        Tabs.CurrentSpecialOffer = "TheaterPromo2";
        Tabs.SpecialOfferChecked = true;
        // Each debug function raises only its own tab's priority; TurnOnAllAttractors raises both
        // tabs.
        TestGame.Call("TabAttractors." + function);
        Assert.Equal(store, TestGame.State("TabAttractors.HighestPriorityStore"));
        Assert.Equal(units, TestGame.State("TabAttractors.HighestPriorityUnits"));
    }

    [Theory]
    [InlineData("TheaterPromo2", "2027-01-12 23:59:30", "TheaterPromo2", "2027-01-13 00:00")]
    [InlineData("TheaterPromo2", "2027-01-14 00:00:30", "EpicCrateSmall", "2027-01-17 00:00")]
    [InlineData("TheaterPromo2", "2027-01-13 00:00:30", null, null)]
    [InlineData("TheaterPromo2", "2025-12-29 12:00", null, null)] // a week before the first epoch
    [InlineData("TheaterPromo3", "2027-01-11 11:59:30", "TheaterPromo3", "2027-01-13 00:00", "Offer ends in 1d 12h")]
    [InlineData("TheaterPromo3", "2027-01-17 12:00", null, null)]
    [InlineData("TheaterPromo2", "2026-01-02 12:00", "EpicCrateSmall", "2026-01-04 00:00")] // the theater epoch still to come
    public void OfferWindowsRepeatFromTheEpochAndSetTheOffersEnd(string promo, string time, string offer, string end, string timer = null)
    {
        TestGame.Boot();
        Offers.UnlockOffer(Item("TheaterPromo", promo));
        Offers.UnlockOffer(Item("EpicCrateOffer", "EpicCrateSmall"));
        At(time);
        TestGame.Frames(1);
        Assert.Equal(offer, Offers.CurrentOffer == null ? null : Offers.CurrentOffer.Id);
        Assert.Equal(offer == null ? "Disabled" : "Enabled", TestGame.State("SpecialOffersManager.HasActiveOffer"));
        if (end != null)
        {
            // When an offer is active, the tab data's CurrentSpecialOffer follows it, and
            // ActiveEnd is the end of the repeating window it fell in.
            Assert.Equal(offer, Tabs.CurrentSpecialOffer);
            Assert.Equal(Utc(end), Data.ActiveEnd);
        }
        if (timer != null)
        {
            Assert.Equal(timer, TestGame.Label("SpecialOffersManager.ActiveOfferTimer"));
        }
        // ActivateOffer(null) clears whatever offer was active.
        Offers.ActivateOffer(null);
        Assert.Equal("Disabled", TestGame.State("SpecialOffersManager.HasActiveOffer"));
    }

    [Theory]
    [InlineData("2027-01-11 12:00", "TheaterPromo", 0.83)]
    [InlineData("2027-01-14 12:00", "EpicCrateOffer", 0.5)]
    public void LastUnlockedItemIsPickedWithTheGroupsChanceOtherwiseAnyAvailableOne(string time, string group, double share)
    {
        TestGame.Boot();
        SpecialOffersItem[] items = Table.GetGroup(group).Items;
        Array.ForEach(items, Offers.UnlockOffer);
        At(time);
        // A fixed seed and 1000 picks: the last unlocked item appears at about the group's share,
        // within ±0.07, and every item is picked at least once.
        UnityEngine.Random.InitState(7);
        Dictionary<string, int> picks = items.ToDictionary(i => i.Id, i => 0);
        for (int i = 0; i < 1000; i++)
        {
            Assert.True(Table.FindApplicableOffer(Data, out SpecialOffersItem item, out DateTime start));
            picks[item.Id]++;
        }
        Assert.InRange(picks[items.Last().Id] / 1000.0, share - 0.07, share + 0.07);
        Assert.All(picks.Values, count => Assert.True(count > 0));
    }

    [Fact]
    public void PurchasedItemsAreNotOffered()
    {
        TestGame.Boot();
        Offers.ArenaPromotion(3, false);
        Bought.AddIAPPurchase("offer_theater_promo_2");
        // Buying promo 2 leaves only promo 3 available; once promo 3 is bought too, no offer is
        // made even inside its window.
        Assert.Equal(new[] { "TheaterPromo3" }, Available("TheaterPromo"));
        Bought.AddIAPPurchase("offer_theater_promo_3");
        At("2027-01-11 12:00");
        TestGame.Frames(1);
        Assert.Null(Offers.CurrentOffer);
    }

    [Fact]
    public void ActiveOfferIsDroppedWhenTheClockIsSetBackBeforeItsStart()
    {
        TestGame.Boot();
        At("2027-01-12 12:00");
        Offers.ActivateOffer(Item("TheaterPromo", "TheaterPromo2"));
        // Moving the clock back before the offer's start drops the active offer on the next frame.
        At("2027-01-10 12:00");
        TestGame.Frames(1);
        Assert.Null(Offers.CurrentOffer);
    }

    [Fact]
    public void OfferDataIsSavedWithThePlayerAndLoadsBack()
    {
        TestGame.Boot();
        At("2026-12-20 12:00");
        Offers.ArenaPromotion(4, true);
        TestGame.Frames(5);
        SpecialOffersPlayerData loaded = new SpecialOffersPlayerData();
        loaded.Load(LocalServer.GetObject("PlayerObjects", TestGame.Player.Id).GetObject("SpecialOffers"));
        // Assert.Same shows the loaded items are the same table instances rather than copies.
        Assert.Same(Data.ActiveItem, loaded.ActiveItem);
        Assert.Equal(Data.ActiveEnd, loaded.ActiveEnd);
        Assert.Same(Data.LastUnlockedItem, loaded.LastUnlockedItem);
        Assert.Equal(new[] { "WinterGold", "WinterCrate" }, Ids(loaded.SeasonalItems));
        Assert.Equal(Available("TheaterPromo"), Ids(loaded.GetAvailableButNotPurchased(loaded.ActiveItem.Group)));
    }
}
