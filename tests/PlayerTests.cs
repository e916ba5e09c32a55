/*
 * Tests player creation, loading, season ratings, saving and the analytics events around them,
 * each on a freshly booted game against the in-process server. Helpers move the server clock into
 * a chosen season and write players straight into the server tables. The tests then drive Player,
 * PlayerCache or PlayerRatingLoader and compare the loaded objects with the stored records. Event
 * checks read the recorded-event list, which Boot clears, and add a table to the failing set to
 * force load and save errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeltaDNA;
using DeltaDNASystem;
using PlayerIOClient;
using Xunit;

public class PlayerTests
{
    // Season n of data/Seasons.json runs from the first of month 8 + n in 2026.
    private static void AtSeason(int season)
    {
        ServerAPI_Time.Offset = new DateTime(2026, 8, 15, 0, 0, 0, DateTimeKind.Utc).AddMonths(season) - DateTime.UtcNow;
    }

    private static DatabaseObject Rating(string id, long? season, int rating)
    {
        DatabaseObject data = new DatabaseObject().Set("PlayerId", id).Set("Rating", rating);
        return season.HasValue ? data.Set("Season", season.Value) : data;
    }

    // A stored player: its profile, its first-season PlayerRating and the given seasonal entries.
    private static string StorePlayer(int firstRating, params (long season, int rating)[] seasons)
    {
        string id = Guid.NewGuid().ToString("N");
        LocalServer.PutObject(Player.PlayerTable, id, new DatabaseObject().Set("Id", id));
        LocalServer.PutObject(Player.RatingTable, id, Rating(id, null, firstRating));
        foreach ((long season, int rating) entry in seasons)
        {
            // Seasonal records are keyed as the id plus "_Season" plus the number, for example
            // id_Season2, which are the keys the loader and player read.
            LocalServer.PutObject("SeasonalPlayerRating", id + "_Season" + entry.season, Rating(id, entry.season, entry.rating));
        }
        return id;
    }

    [Fact]
    public void StartCreatesSavesAndLoadsBackTheDefaultPlayer()
    {
        TestGame.Boot();

        Player player = TestGame.Player;
        Assert.True(player.Ready);
        Assert.Equal("Player", TestGame.Label("PlayerInfoManager/LocalPlayer.Name"));
        DatabaseObject stored = LocalServer.GetObject(Player.PlayerTable, player.Id);
        Assert.Equal(GameData<GameData_NewPlayer>.Instance.Premium, stored.GetObject("Currency").GetInt("Premium"));
        Assert.Equal(0, LocalServer.GetObject("SeasonalPlayerRating", player.Id + GameData<SeasonData>.Instance.GetSeasonPostFix()).GetInt("Rating"));

        // Editing the stored record and then calling Load shows that Load reads the profile back
        // from the server.
        stored.GetObject("Info").Set("Alias", "Bob").Set("UseDefaultAlias", false);
        LocalServer.PutObject(Player.PlayerTable, player.Id, stored);
        player.Load();

        Assert.True(player.Ready);
        Assert.Equal(GameData<GameData_NewPlayer>.Instance.Supplies, player.Currency.Supplies);
        Assert.Equal(stored.GetArray("Cards").Count, player.NumOwnedCards);
        Assert.Equal("Bob", TestGame.Label("PlayerInfoManager/LocalPlayer.Name"));
    }

    [Theory]
    [InlineData(1500, 1200)]
    [InlineData(900, 900)]
    public void SeasonChangeCapsTheLastSeasonsRatingAtTheResetValue(int lastRating, int expected)
    {
        TestGame.Boot();
        // Season 3 is current and only season 2 has an entry, so last season's rating is carried
        // forward: 1500 is cut to 1200 and 900 is kept. The season 2 record keeps its uncapped
        // value.
        AtSeason(3);
        string id = StorePlayer(100, (2, lastRating));

        Player player = PlayerCache.GetOrAddPlayer(id);

        Assert.True(player.Ready);
        Assert.Equal(expected, player.PlayerRating.RatingValue);
        Assert.Equal(id + "_Season3", player.PlayerRating.CurrentSeasonObject.Key);
        Assert.Equal(lastRating, LocalServer.GetObject("SeasonalPlayerRating", id + "_Season2").GetInt("Rating"));
    }

    [Theory]
    [InlineData(0, "", "", 500, null)]
    [InlineData(1, "", "_Season1", 500, "")]
    [InlineData(3, "2,3", "_Season3", 630, "_Season2")]
    [InlineData(3, "1", "_Season3", 610, null)]
    [InlineData(3, "", "_Season3", 500, null)]
    public void RatingLoaderPicksTheCurrentAndPreviousSeasonObjects(int season, string storedSeasons, string currentSuffix, int currentRating, string previousSuffix)
    {
        TestGame.Boot();
        AtSeason(season);
        // Turns a list such as "2,3" into seasonal entries rated 600 plus ten times the season,
        // here 620 and 630, so the rating read back shows which record it came from.
        string id = StorePlayer(500, storedSeasons.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => (long.Parse(s), 600 + 10 * int.Parse(s))).ToArray());

        PlayerRatingLoader loader = new PlayerRatingLoader(id, GameData<SeasonData>.Instance);
        loader.Update();

        Assert.Equal(PlayerRatingLoader.DataState.Loaded, loader.State);
        // In season 0 the current object is the first-season record itself and there is no
        // previous one. In season 1 with nothing stored, a new _Season1 starts from 500 and the
        // first-season record becomes the previous one. In season 3 a stored _Season3 is used as
        // is (630). With only season 1 stored, the new _Season3 takes 610 from it; with nothing
        // stored it takes 500. A previous object exists only when season 2 is stored.
        Assert.Equal(id + currentSuffix, loader.CurrentSeasonObject.Key);
        Assert.Equal(currentRating, loader.CurrentSeasonObject.DatabaseObject.GetInt("Rating"));
        Assert.Equal(previousSuffix == null ? null : id + previousSuffix, loader.PreviousSeasonObject == null ? null : loader.PreviousSeasonObject.Key);
    }

    [Theory]
    [InlineData("PlayerRating")]
    [InlineData("SeasonalPlayerRating")]
    public void RatingLoaderFailsWhenEitherLoadFails(string failingTable)
    {
        TestGame.Boot();
        string id = StorePlayer(500, (3, 700));
        // A failure in either table is enough for the loader to report Error.
        LocalServer.FailingTables.Add(failingTable);

        PlayerRatingLoader loader = new PlayerRatingLoader(id, GameData<SeasonData>.Instance);
        loader.Update();

        Assert.Equal(PlayerRatingLoader.DataState.Error, loader.State);
    }

    [Fact]
    public void EventsBeforeLoginAreReplayedAndLaterOnesRecordedWithTheGenericParameters()
    {
        TestGame.Boot();

        List<GameEvent> events = DDNA.Instance.RecordedEvents;
        // The first two events were sent before login and replayed from the cache. The replayed
        // clientDevice carries an eventTimestamp but no player values such as userLevel.
        Assert.Equal(new[] { "gameStarted", "clientDevice" }, events.Take(2).Select(e => e.Name));
        Assert.True(events[1].HasParam("eventTimestamp"));
        Assert.False(events[1].HasParam("userLevel"));

        LevelUpEvent.Send();
        GameEvent levelUp = events.Last();
        Assert.Equal("levelUp", levelUp.Name);
        Assert.Equal("1.0.0.0", levelUp.GetParam("clientVersion"));
        Assert.Equal(1, levelUp.GetParam("userLevel"));
        Assert.False(levelUp.HasParam("eventTimestamp"));
        // Moving the clock two hours forward makes sessionHours read 2, so session length follows
        // the clock read through ServerAPI_Time.
        ServerAPI_Time.Offset = TimeSpan.FromHours(2);
        LevelUpEvent.Send();
        Assert.Equal(2, events.Last().GetParam("sessionHours"));

        // A player that fails to load is not ready: its error event has no player values.
        LocalServer.FailingTables.Add(Player.PlayerTable);
        TestGame.Player.Load();
        GameEvent playerError = events.Last();
        Assert.Equal("playerError", playerError.Name);
        Assert.True(playerError.HasParam("clientVersion"));
        Assert.False(playerError.HasParam("userLevel"));
    }

    [Fact]
    public void EventCacheReplaysInOrderOnceAndThenRecordsDirectly()
    {
        TestGame.Boot();
        // Shutting down the login and clearing the record sends the following events to the cache.
        DeltaDNALogin.Shutdown();
        DDNA.Instance.RecordedEvents.Clear();

        FocusEvent.Send(true);
        FocusEvent.Send(false);
        Assert.Empty(DDNA.Instance.RecordedEvents);

        DeltaDNALogin.Login();
        // Replaying after login records the cached events in the order they were sent, and later
        // sends are then recorded directly.
        EventCache.TriggerCachedEvents();
        FocusEvent.Send(true);

        List<GameEvent> focus = DDNA.Instance.RecordedEvents.Where(e => e.Name == "focus").ToList();
        Assert.Equal(new[] { "in", "out", "in" }, focus.Select(e => (string)e.GetParam("entry")));
        Assert.Equal(new[] { true, true, false }, focus.Select(e => e.HasParam("eventTimestamp")));
    }

    [Fact]
    public void EventsWaitForTheDefaultPlayerToBeReady()
    {
        TestGame.Boot();
        DeltaDNALogin.Shutdown();
        LocalServer.FailingTables.Add(Player.PlayerTable);
        TestGame.Player.Load();
        // While the default player is not ready, Login does not finish initialising, so the focus
        // event waits.
        DeltaDNALogin.Login();
        FocusEvent.Send(true);
        Assert.False(DeltaDNALogin.HasBeenInitialized());

        LocalServer.FailingTables.Clear();
        TestGame.Player.Load();
        // Once a load succeeds, one frame finishes initialising, and the playerError from the
        // failed load is recorded before the focus event.
        TestGame.Frames(1);

        Assert.True(DeltaDNALogin.HasBeenInitialized());
        Assert.Equal(new[] { "playerError", "focus" }, DDNA.Instance.RecordedEvents.Where(e => e.Name == "playerError" || e.Name == "focus").Select(e => e.Name));
    }

    [Fact]
    public void RequestSaveWritesTheProfileBetweenOnSaveBeginAndOnSaveFinished()
    {
        TestGame.Boot();
        Player player = TestGame.Player;
        List<int> storedPremium = new List<int>();
        Func<int> stored = () => LocalServer.GetObject(Player.PlayerTable, player.Id).GetObject("Currency").GetInt("Premium");
        player.OnSaveBegin += () => storedPremium.Add(stored());
        player.OnSaveFinished += () => storedPremium.Add(stored());

        player.Currency.Premium = 777;
        player.RequestSave();
        // RequestSave switches the player to Saving at once. By the end of the next frame the
        // handlers have seen 100, the default premium read before the write, and then 777.
        Assert.Equal(Player.DataState.Saving, player.State);
        TestGame.Frames(1);

        Assert.Equal(new[] { 100, 777 }, storedPremium);
        Assert.Equal(Player.DataState.Loaded, player.State);
    }

    [Fact]
    public void FailedSaveKeepsTheChangesForTheNextSave()
    {
        TestGame.Boot();
        Player player = TestGame.Player;
        int finished = 0;
        player.OnSaveFinished += () => finished++;
        LocalServer.FailingTables.Add(Player.PlayerTable);

        player.Currency.Premium = 777;
        player.RequestSave();
        TestGame.Frames(1);
        // A failed save fires no OnSaveFinished, returns the player to Loaded and records a
        // playerError naming the failure.
        Assert.Equal(0, finished);
        Assert.Equal(Player.DataState.Loaded, player.State);
        Assert.Equal("PlayerDataFailedToSave", DDNA.Instance.RecordedEvents.Last(e => e.Name == "playerError").GetParam("errorType"));

        LocalServer.FailingTables.Clear();
        // The unsaved change is still held, so the next save after the table recovers writes 777.
        player.RequestSave();
        TestGame.Frames(1);
        Assert.Equal(1, finished);
        Assert.Equal(777, LocalServer.GetObject(Player.PlayerTable, player.Id).GetObject("Currency").GetInt("Premium"));
    }
}
