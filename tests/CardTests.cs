/*
 * Boots a test game through TestGame, drives it only by UI paths, and checks deck management,
 * arenas, the card information viewer, deck loading and saving, card stats, card sorting
 * comparisons and ammo parsing. TestGame.Label reads the text at a path, TestGame.State reads a
 * state, TestGame.Call invokes an action and TestGame.Count counts a list. L, S and Ids are short
 * wrappers over these. Most tests first boot, then change player data, then either call a UI
 * action or advance frames before asserting. Paths use "/" to step into a child element and "." to
 * name a member of that element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;
using StatType = CardStat.CardStatType;

public class CardTests
{
    /// <summary>
    /// Prefix for the viewer's selected-card panel. It takes "/" for child rows such as
    /// "/UnitStat[0].Value" and "." for whole lists such as ".UnitStat".
    /// </summary>
    private const string Info = "CardInformationViewer/SelectedCardInformation";
    /// <summary>
    /// Dotted list path. Ids turns it into "PlayerDeck/AvailableCards[i].Id" for each entry, and
    /// Count takes it as written.
    /// </summary>
    private const string Spare = "PlayerDeck.AvailableCards";

    private static readonly string[] StartingDeck = { "InfantrySquad", "Jeep", "Mortar", "FieldGun", "Barracks", "LightTank" };

    private static string L(string path) { return TestGame.Label(path); }

    private static string S(string path) { return TestGame.State(path); }

    /// <summary>
    /// A count of -1 means read every entry TestGame.Count reports. A non-negative count reads only
    /// the first entries, which the deck tests use because the deck list has eight slots but only
    /// six are filled.
    /// </summary>
    private static string[] Ids(string list, int count = -1)
    {
        int n = count >= 0 ? count : TestGame.Count(list);
        // Every dot is replaced, so Info + ".ChildCard" becomes
        // "CardInformationViewer/SelectedCardInformation/ChildCard[0].Id" for the first entry.
        return Enumerable.Range(0, n).Select(i => L(list.Replace('.', '/') + "[" + i + "].Id")).ToArray();
    }

    /// <summary>
    /// The extra cards are added after Boot and before the switch, so the deck screen opens with
    /// them already owned.
    /// </summary>
    private static void OpenDeckScreen(params string[] extraCards)
    {
        TestGame.Boot();
        foreach (string id in extraCards)
        {
            TestGame.Player.AddCards(id, 1);
        }
        GameState.Switch<GameState_DeckManagement>();
    }

    /// <summary>
    /// The deck screen with one extra card owned. It shows eight slots holding the six starting
    /// cards, the Sniper as spare, and the locked and coming-soon groups.
    /// </summary>
    [Fact]
    public void PlayerDeckListsTheDeckSpareLockedAndComingSoonCards()
    {
        OpenDeckScreen("Sniper");

        Assert.Equal(8, TestGame.Count("PlayerDeck.Deck"));
        Assert.Equal(StartingDeck, Ids("PlayerDeck.Deck", 6));
        Assert.Equal(new[] { "Sniper" }, Ids(Spare));
        Assert.Equal(new[] { "Flamethrower", "Panjandrum", "Bomber", "ShieldTrooper" }, Ids("PlayerDeck.LockedCards"));
        Assert.Equal(new[] { "NavalBarrage" }, Ids("PlayerDeck.ComingSoonCards"));
        Assert.Equal("Enabled", S("PlayerDeck.HasComingSoonCards"));
        // Costs 3+2+3+3+4+5 over six cards; eleven collectable cards, the unreleased one not counted.
        Assert.Equal("Average cost: 3.3", L("PlayerDeck.AverageCost"));
        // Seven collected means the six starting cards plus the Sniper.
        Assert.Equal("7/11", L("PlayerDeck.CollectedCards"));
        Assert.Equal("InfantrySquad", L("PlayerDeck/SelectedCard.Id"));
        Assert.Equal("Enabled", S("PlayerDeck.SelectedCardWorldModel"));
    }

    /// <summary>
    /// Each toggle moves the spare-card sort one step: arena unlock, then cost, then rarity, then
    /// back to arena unlock.
    /// </summary>
    [Fact]
    public void ToggleFilterFunctionCyclesTheFilterAndResortsTheSpareCards()
    {
        OpenDeckScreen("NavalBarrage", "ShieldTrooper", "Panjandrum", "Sniper");
        // This arena order matches the arena card lists in the arenas test below: the Sniper comes
        // from the first arena, the Panjandrum from the second, and the last two from the third.
        string[] byArena = { "Sniper", "Panjandrum", "ShieldTrooper", "NavalBarrage" };
        Assert.Equal("CompareArenaUnlock", S("PlayerDeck.FilterFunction"));
        Assert.Equal(byArena, Ids(Spare));

        TestGame.Call("PlayerDeck.ToggleFilterFunction");
        Assert.Equal("CompareCost", S("PlayerDeck.FilterFunction"));
        Assert.Equal(new[] { "Sniper", "ShieldTrooper", "Panjandrum", "NavalBarrage" }, Ids(Spare));

        TestGame.Call("PlayerDeck.ToggleFilterFunction");
        Assert.Equal("CompareRarity", S("PlayerDeck.FilterFunction"));
        // Only rarities are checked here, because the two Epic cards tie and their relative order
        // is not asserted.
        Assert.Equal(new[] { "Rare", "Epic", "Epic", "Legendary" }, Enumerable.Range(0, 4).Select(i => S("PlayerDeck/AvailableCards[" + i + "].Rarity")));

        // A third toggle wraps around, and the original arena order comes back.
        TestGame.Call("PlayerDeck.ToggleFilterFunction");
        Assert.Equal("CompareArenaUnlock", S("PlayerDeck.FilterFunction"));
        Assert.Equal(byArena, Ids(Spare));
    }

    [Fact]
    public void UseCardSwapsIntoAFullDeckAndResetDeckRestoresTheStartingDeck()
    {
        // Two cards fill the deck to eight; the third waits as the use card.
        OpenDeckScreen("Sniper", "Flamethrower", "ShieldTrooper", "Panjandrum");
        // Spares are sorted by arena, so the three uses take the Sniper, then the Flamethrower,
        // then the Panjandrum. The first two fill slots seven and eight, and the Panjandrum is
        // left as the use card.
        for (int i = 0; i < 3; i++)
        {
            TestGame.Call("PlayerDeck/AvailableCards[0].Use");
        }
        Assert.Equal("Enabled", S("PlayerDeck.UseCardSelected"));
        // Resyncs the GUI cards before the UseCard label is read.
        GUIPlayerDeck.Instance.SyncCards();
        Assert.Equal("Panjandrum", L("PlayerDeck/UseCard.Id"));

        // Using deck slot 1 puts the waiting Panjandrum in place of the Jeep, and the Jeep joins
        // the ShieldTrooper among the spares.
        TestGame.Call("PlayerDeck/Deck[1].Use");
        Assert.Equal("Disabled", S("PlayerDeck.UseCardSelected"));
        Assert.Equal("Panjandrum", L("PlayerDeck/Deck[1].Id"));
        Assert.Equal(new[] { "Jeep", "ShieldTrooper" }, Ids(Spare));

        // The reset is checked twice: in the player's stored deck and in the first six GUI slots.
        TestGame.Call("PlayerDeck.ResetDeck");
        Assert.Equal(StartingDeck, TestGame.Player.CurrentDeck.GetCards().Select(c => c.Id));
        Assert.Equal(StartingDeck, Ids("PlayerDeck.Deck", 6));
        Assert.Empty(Ids(Spare));
    }

    /// <summary>
    /// The offset is the target instant minus the current time, so the server clock reads that
    /// instant. One frame lets the deck screen see the card's release date pass.
    /// </summary>
    [Fact]
    public void ComingSoonCardMovesToLockedOnceItsReleaseDatePasses()
    {
        OpenDeckScreen();
        ServerAPI_Time.Offset = new DateTime(2031, 6, 2, 0, 0, 0, DateTimeKind.Utc) - DateTime.UtcNow;
        TestGame.Frames(1);

        Assert.Equal(0, TestGame.Count("PlayerDeck.ComingSoonCards"));
        Assert.Equal("NavalBarrage", Ids("PlayerDeck.LockedCards").Last());
        // With the card counted as collectable, the total rises from 11 to 12, while the six
        // starting cards stay the only ones owned.
        Assert.Equal("6/12", L("PlayerDeck.CollectedCards"));
    }

    /// <summary>
    /// Three arenas with two cards each. The current-arena name follows PlayerRating.Arena at once,
    /// with no frame in between.
    /// </summary>
    [Fact]
    public void ArenasListTheAvailableArenasWithTheirCardsAndTheCurrentArena()
    {
        TestGame.Boot();

        Assert.Equal(3, TestGame.Count("ArenaManager.Arenas"));
        Assert.Equal(new[] { "Sniper", "Flamethrower" }, Ids("ArenaManager/Arenas[0].Cards"));
        Assert.Equal(new[] { "Panjandrum", "Bomber" }, Ids("ArenaManager/Arenas[1].Cards"));
        Assert.Equal(new[] { "ShieldTrooper", "NavalBarrage" }, Ids("ArenaManager/Arenas[2].Cards"));
        Assert.Equal("Boot Camp", L("ArenaManager/CurrentArena.Name"));
        TestGame.Player.PlayerRating.Arena = 2;
        Assert.Equal("Coastline", L("ArenaManager/CurrentArena.Name"));
    }

    /// <summary>
    /// Arena 2 gives no app-rating offer and arena 3 does. Promote also clears the pending flag and
    /// opens the promotion popup.
    /// </summary>
    [Theory]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void PromoteClearsThePendingPromotionAndOffersAppRatingFromArenaThree(int arena, bool appRating)
    {
        TestGame.Boot();
        TestGame.Player.PlayerRating.Arena = arena;
        TestGame.Player.PlayerRating.PendingArenaPromotion = true;
        Assert.Equal("Enabled", S("ArenaManager.ArenaPromote"));

        TestGame.Call("ArenaManager.Promote");

        Assert.Equal("Disabled", S("ArenaManager.ArenaPromote"));
        Assert.True(GUIHelper.IsUIVisible(ArenaPromotionChecker.PopupName));
        Assert.Equal(appRating, TestGame.Player.PlayerInfo.AppRatingAvailable);
        // The promotion hands the new arena's theater promo on to the special offers.
        Assert.Equal("TheaterPromo" + arena, TestGame.Player.SpecialOffersData.ActiveItem.Id);
    }

    /// <summary>
    /// Builds a Content, Arena_2, ArenaImage hierarchy and expects ScrollToCurrentArena to move the
    /// image to the centre, select it, and record a theaterInfo analytics event.
    /// </summary>
    [Fact]
    public void ScrollToCurrentArenaCentresAndSelectsTheArenaForAController()
    {
        TestGame.Boot();
        TestGame.Player.PlayerRating.Arena = 2;
        // Creates the input module and event system, so that DrEventSystem.Instance exists for the
        // selection assert.
        new GameObject("EventSystem").AddComponent<DrInputModule>().gameObject.AddComponent<DrEventSystem>();
        // A DownArrow press over one frame sets up the controller input named in the test title.
        Input.SetKeysForFrame(KeyCode.DownArrow);
        TestGame.Frames(1);
        GameObject content = new GameObject("Content");
        // The name carries the arena number set on PlayerRating above.
        GameObject arena = new GameObject("Arena_2");
        GameObject image = new GameObject("ArenaImage");
        arena.transform.SetParent(content.transform);
        image.transform.SetParent(arena.transform);
        // The image starts 300 units above the origin, and the scroll must bring its y back to 0.
        image.transform.position = new Vector3(0f, 300f, 0f);
        // The controller node's Content points at the scrolled container.
        image.AddComponent<GUIControllerNode>().Content = content.transform;

        TestGame.Call("ArenaManager.ScrollToCurrentArena");

        Assert.Equal(0f, image.transform.position.y, 3);
        Assert.Same(image, DrEventSystem.Instance.currentSelectedGameObject);
        Assert.Equal("theaterInfo", DeltaDNA.DDNA.Instance.RecordedEvents.Last().Name);
    }

    /// <summary>
    /// Selecting the Barracks builds six stat rows, one promote row, and child cards for itself and
    /// the unit it spawns.
    /// </summary>
    [Fact]
    public void SelectingASpawnerBuildsItsStatRowsAndChildCards()
    {
        OpenDeckScreen();
        // No card is selected yet, so the path is not registered and the lookup throws.
        Assert.Throws<KeyNotFoundException>(() => L("CardInformationViewer/SelectedCard.Id"));
        TestGame.Player.AddCards("Barracks", 2);
        TestGame.Call("PlayerDeck/Deck[4].Select");

        Assert.Equal("Barracks", L("CardInformationViewer/SelectedCard.Id"));
        Assert.Equal(6, TestGame.Count(Info + ".UnitStat"));
        // 900 health; a rare card counts two levels up at 10% a level: 1080, then 1170.
        Assert.Equal("Health", L(Info + "/UnitStat[0].Name"));
        // The 1080 health is for two owned copies.
        Assert.Equal("1080", L(Info + "/UnitStat[0].Value"));
        // +90 is the next level's 1170 minus the current 1080.
        Assert.Equal("+90", L(Info + "/UnitStat[0].ValueIncrease"));
        // 1080/2000 = 0.54, and 1170/2000 = 0.585 on the next row, so both bars fit one scale of
        // 2000.
        Assert.Equal(0.54f, TestGame.Value(Info + "/UnitStat[0].Bar"), 3);
        Assert.Equal(0.585f, TestGame.Value(Info + "/UnitStat[0].BarIncrease"), 3);
        // The second row names the spawned unit, not a number.
        Assert.Equal("Rifleman", L(Info + "/UnitStat[1].Value"));
        Assert.Equal(1, TestGame.Count(Info + ".PromoteStat"));

        // The parent card comes first, then the unit it spawns.
        Assert.Equal(new[] { "Barracks", "Rifleman" }, Ids(Info + ".ChildCard"));
        Assert.Equal("Barracks", L(Info + "/SalientCard.Id"));
        // Making the Rifleman child salient switches the salient stat rows to it. 140 is its first
        // stat.
        TestGame.Call(Info + "/ChildCardInfo[1].SetInfoAsSalient");
        Assert.Equal("140", L(Info + "/SalientUnitStats[0].Value"));
        // Calling the action on the panel itself makes the parent salient again.
        TestGame.Call(Info + ".SetInfoAsSalient");
        Assert.Equal("Barracks", L(Info + "/SalientCard.Id"));

        // A stats display definition without its StatsDisplay still builds the child cards.
        GameData<GameData_Cards>.Instance.GetCard("Barracks").StatsDisplayDefinition.StatsDisplay = null;
        // Reselecting rebuilds the panel from the changed definition.
        TestGame.Call("PlayerDeck/Deck[4].Select");
        Assert.Equal(new[] { "Barracks", "Rifleman" }, Ids(Info + ".ChildCard"));
    }

    /// <summary>
    /// The InfantrySquad is selected twice. After the rebuild, its own first row still reads x4,
    /// and the child rows carry their own values.
    /// </summary>
    [Fact]
    public void ChildRowsStandInForTheParentStatAndLeaveTheParentRowAsItWas()
    {
        TestGame.Boot();
        TestGame.Call("PlayerDeck/Deck[0].Select");
        TestGame.Call("PlayerDeck/Deck[0].Select");

        Assert.Equal("x4", L(Info + "/UnitStat[0].Value"));
        Assert.Equal("x4", L(Info + "/ChildCardInfo[0]/UnitStat[3].Value"));
        Assert.Equal("x1", L(Info + "/ChildCardInfo[1]/UnitStat[4].Value"));
    }

    /// <summary>
    /// Nine slot keys are stored and only Card0 to Card7 are read. "" is skipped, the unowned
    /// Sniper is skipped, the second Jeep is skipped, and the Rifleman is skipped. That leaves
    /// Jeep, Mortar, FieldGun and Barracks. LightTank in Card8 is never read.
    /// </summary>
    [Fact]
    public void DeckLoadingSkipsEmptyUnownedRepeatedAndArenaLessCardsAndReadsEightSlots()
    {
        TestGame.Boot();
        // The Rifleman is owned here, so it is dropped for lacking an arena, not for being
        // unowned.
        List<Card> owned = new List<Card>(TestGame.Player.OwnedCards) { new Card("Rifleman", 1) };
        DatabaseObject data = new DatabaseObject().Set("Id", "Main");
        string[] slots = { "Jeep", "", "Sniper", "Jeep", "Rifleman", "Mortar", "FieldGun", "Barracks", "LightTank" };
        for (int i = 0; i < slots.Length; i++)
        {
            data.Set("Card" + i, slots[i]);
        }

        Deck deck = new Deck(owned, data);

        Assert.Equal("Main", deck.Id);
        Assert.Equal(new[] { "Jeep", "Mortar", "FieldGun", "Barracks" }, deck.GetCards().Select(c => c.Id));
    }

    [Fact]
    public void DeckSavingTrimsRepeatsAndAddingStopsAtEightCards()
    {
        TestGame.Boot();
        Card jeep = TestGame.Player.GetOwnedCard("Jeep");
        Deck deck = new Deck();
        // The same Jeep instance is passed twice.
        deck.SetupDeck(new[] { jeep, TestGame.Player.GetOwnedCard("Mortar"), jeep });
        DatabaseObject saved = new DatabaseObject();

        deck.Save(saved);

        // The default of null means an absent Card2 key reads as null, which shows that only two
        // slots were written.
        Assert.Equal(new[] { "Jeep", "Mortar", null }, new[] { saved.GetString("Card0"), saved.GetString("Card1"), saved.GetString("Card2", null) });
        Assert.Equal(2, deck.GetNumCards());
        // Starting from two cards, seven adds would make nine. The count stops at eight.
        for (int i = 0; i < 7; i++)
        {
            deck.AddCard(new Card("Sniper", 1));
        }
        Assert.Equal(8, deck.GetNumCards());
    }

    /// <summary>
    /// Each row gives a card, a stat type, a level and the expected value. The value is cast to
    /// float and compared to one decimal place. The Jeep reads 0 for MaxAmmo, while the Mortar
    /// reads 6.
    /// </summary>
    [Theory]
    [InlineData("Jeep", StatType.Health, 1, 320f)]
    [InlineData("LightTank", StatType.Damage, 3, 196f)]
    [InlineData("Jeep", StatType.DPS, 1, 40f)]
    [InlineData("LightTank", StatType.SecondaryDamage, 1, 14.4f)]
    [InlineData("LightTank", StatType.SecondaryDPS, 1, 28.8f)]
    [InlineData("ShieldTrooper", StatType.ShieldHealth, 1, 450f)]
    [InlineData("Panjandrum", StatType.PanjandrumMinDamage, 1, 225f)]
    [InlineData("Panjandrum", StatType.PanjandrumStunDamage, 1, 150f)]
    [InlineData("Panjandrum", StatType.DeathEffectDamage, 3, 300f)]
    [InlineData("Jeep", StatType.RotationSpeed, 1, 171.9f)]
    [InlineData("ShieldTrooper", StatType.ShieldRotationSpeed, 1, 57.3f)]
    [InlineData("FieldGun", StatType.Lifetime, 1, 20f)]
    [InlineData("Officer", StatType.CommandPointGeneration, 1, 5f)]
    [InlineData("Officer", StatType.BuffValue, 1, 25f)]
    [InlineData("Mortar", StatType.MaxAmmo, 1, 6f)]
    [InlineData("Jeep", StatType.MaxAmmo, 1, 0f)]
    [InlineData("Bomber", StatType.PayloadCount, 1, 3f)]
    [InlineData("Barracks", StatType.SpawnCount, 1, 2f)]
    [InlineData("Barracks", StatType.DeathSpawnCount, 1, 1f)]
    [InlineData("Barracks", StatType.SpawnLevel, 3, 3f)]
    [InlineData("InfantrySquad", StatType.OverloadTotalDeployTime, 1, 1f)]
    [InlineData("Jeep", StatType.DeployCount, 1, 1f)]
    public void CardStatReadsEachTypeFromTheCardsTable(string cardId, StatType type, int level, float expected)
    {
        TestGame.Boot();
        CardStat stat = new CardStat { Type = type };

        Assert.Equal(expected, (float)stat.GetStatValue(GameData<GameData_Cards>.Instance.GetCard(cardId), level), 1);
    }

    [Theory]
    [InlineData("CompareCost", "Jeep", "Mortar", -1)]
    [InlineData("CompareRarity", "LightTank", "Jeep", 1)]
    [InlineData("CompareArenaUnlock", "ShieldTrooper", "NavalBarrage", -1)]
    [InlineData("CompareArenaUnlock", "Jeep", "Mortar", 0)]
    [InlineData("CompareDeckOrder", "Jeep", "InfantrySquad", 1)]
    public void CardFilterComparisons(string comparison, string x, string y, int sign)
    {
        TestGame.Boot();
        // Looks up the named public static method on GUICardFilter and binds it as a Comparison.
        // This only works if its signature takes two GUICards and returns an int.
        Comparison<GUICard> compare = (Comparison<GUICard>)Delegate.CreateDelegate(typeof(Comparison<GUICard>), typeof(GUICardFilter).GetMethod(comparison));

        // Math.Sign reduces the result to -1, 0 or 1. The Jeep costs 2 and the Mortar 3, giving
        // -1. The InfantrySquad comes first in the starting deck and the Jeep second, so deck
        // order gives 1.
        Assert.Equal(sign, Math.Sign(compare(new GUICard { Card = new Card(x, 1) }, new GUICard { Card = new Card(y, 1) })));
    }

    /// <summary>
    /// A quantity of 0 still yields a definition with MaxAmmo 0. An entry without ResourceQuantity
    /// yields no definition at all.
    /// </summary>
    [Theory]
    [InlineData("\"ResourceQuantity\": 4", 4)]
    [InlineData("\"ResourceQuantity\": 0", 0)]
    [InlineData("\"Cost\": 3", null)]
    public void LimitedAmmoIsParsedOnlyWhenTheEntryGivesAQuantity(string values, int? maxAmmo)
    {
        // A standalone table loaded from inline JSON, with no game booted.
        GameData_Cards cards = new GameData_Cards();
        cards.LoadFromJson("[{\"Id\": \"Gun\", " + values + "}]");

        LimitedAmmoDefinition ammo = cards.GetCard("Gun").LimitedAmmoDefinition;

        Assert.Equal(maxAmmo, ammo == null ? (int?)null : ammo.MaxAmmo);
    }
}
