/*
 * xUnit tests that drive the battle history, replay viewer and controls, taunts, unit overlays and
 * simulation pieces. They go through UI mapping paths (Label, State, Call, Count) and through
 * direct objects. Each test starts with Boot, except the command stream test. Helpers store
 * replays for the current player, open the newest, start a room, place entities and move server
 * time through ServerAPI_Time.Offset. Checks that depend on time rely on the offset growing inside
 * a test, so the order of Later calls against assertions matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeltaDNA;
using Xunit;
using static EntitySideChanger;
using static TestGame;

public class BattleTests
{
    /// <summary>
    /// Player id the stored replays use for the computer opponent. Rows and panels with it show
    /// "Sergeant Rusk" in the assertions below.
    /// </summary>
    private const string AI = BattleReplayPlayerData.AIPlayerId;
    /// <summary>
    /// Mapping path of the top history row, which holds the newest replay. Tests read it right
    /// after Store, so the replay stored last must also be the newest.
    /// </summary>
    private const string Row = "BattleHistoryManager/HistoryEntry[0]";
    private static string Me => TestGame.Player.Id;

    /// <summary>
    /// Saves a replay dated minutesAgo before TimeManager.Now; a negative value dates it in the
    /// future. The home player carries one Jeep card. The history is then reloaded for the current
    /// player and one frame runs so the rows pick the replay up.
    /// </summary>
    private static void Store(string id, bool ranked, string home, string away, int homeScore, int awayScore, double minutesAgo = 0, int arena = 1, CommandBase command = null)
    {
        BattleReplayData replay = new BattleReplayData(id, ranked, arena, TimeManager.Now.AddMinutes(-minutesAgo),
            new BattleReplayPlayerData(home, "Sergeant", 1200, 20, homeScore, new[] { new Card("Jeep", 1) }),
            new BattleReplayPlayerData(away, "Sergeant", 1100, -20, awayScore, null));
        if (command != null)
        {
            replay.AddCommand(command);
        }
        replay.Save();
        Singleton<PlayerBattleHistory>.Instance.LoadHistory(Me);
        Frames(1);
    }

    /// <summary>
    /// Stores a ranked win over "rival", dated now and optionally holding one command, then presses
    /// Watch on the top row. Returns the room BattleManager holds afterwards.
    /// </summary>
    private static BattleRoom Watch(CommandBase command = null)
    {
        Store("watched", true, Me, "rival", 1, 0, 0, 1, command);
        Call(Row + ".Watch");
        return Singleton<BattleManager>.Instance.CurrentGame;
    }

    private static BattleRoom StartBattle(BattleRoom.GameType type = BattleRoom.GameType.MultiplayerRanked)
    {
        // Puts a new room straight into BattleManager.CurrentGame with the given game type.
        return Singleton<BattleManager>.Instance.CurrentGame = new BattleRoom(Me, "match", type);
    }

    private static Entity Place(BattleRoom room, string cardId, int side, bool deployed = true)
    {
        // Spawns the card's entity at the origin for the given side. With deployed false, the
        // entity stays mid-deploy with its deploy visuals showing, which several overlay cases
        // rely on.
        Entity entity = room.World.SpawnEntity(GameData<GameData_Cards>.Instance.GetCard(cardId), side, side, 1, FixedVector2.Zero, FixedFloat.Zero);
        entity.Deploy.IsDeployed = deployed;
        entity.Deploy.IsDeployVisible = !deployed;
        return entity;
    }

    private static void Later(double seconds)
    {
        // Moves server time forward through the offset, then runs one frame so time-driven UI and
        // replay playback catch up.
        ServerAPI_Time.Offset += TimeSpan.FromSeconds(seconds);
        Frames(1);
    }

    [Fact]
    public void BattleHistoryShowsThePlayersReplaysNewestFirst()
    {
        Boot();
        Store("friendly", false, "rival", Me, 1, 3, 90);
        Store("aiHome", true, AI, Me, 0, 2, 5);
        Store("rankedAI", true, Me, AI, 2, 2, 0.5);
        // Of the three replays, the one with the AI at home (5 minutes ago) is left out. Row 0 is
        // the 30-second-old game against the AI, and row 1 is the 90-minute friendly.
        Assert.Equal(2, Count("BattleHistoryManager.HistoryEntry"));
        Assert.Equal("Sergeant Rusk", Label(Row + "/EnemyPlayer.Name"));
        Assert.Equal("Jeep", Label(Row + "/LocalPlayer/UsedCards[0].Id"));
        const string old = "BattleHistoryManager/HistoryEntry[1]";
        Assert.Equal("1h 30m ago", Label(old + ".TimeSinceMatch"));
        // The player was the away side in that game and won 3 to 1, so LocalPlayer and AwayPlayer
        // both refer to the winning side.
        Assert.Equal("3", Label(old + "/LocalPlayer.Score"));
        Assert.Equal("Win", State(old + "/AwayPlayer.MatchResult"));
        Assert.Equal("Loss", State(old + "/EnemyPlayer.MatchResult"));
    }

    /// <summary>
    /// The player is always home here, so the result compares homeScore with awayScore: 2-1 is a
    /// Win, 1-1 a Draw, 0-1 a Loss. The match type comes from ranked and from whether the opponent
    /// is the AI.
    /// </summary>
    [Theory]
    [InlineData(true, "rival", 2, 1, "Ranked", "Win")]
    [InlineData(true, AI, 1, 1, "RankedAI", "Draw")]
    [InlineData(false, "rival", 0, 1, "Friendly", "Loss")]
    [InlineData(false, AI, 3, 0, "AI", "Win")]
    public void HistoryRowGivesMatchTypeAndResultByScore(bool ranked, string away, int homeScore, int awayScore, string matchType, string result)
    {
        Boot();
        Store("row", ranked, Me, away, homeScore, awayScore);
        Assert.Equal(matchType, State(Row + ".MatchType"));
        Assert.Equal(result, State(Row + ".LocalPlayerMatchResult"));
    }

    [Fact]
    public void StoringAReplayAgainUnderItsIdReplacesIt()
    {
        Boot();
        Store("again", true, Me, "rival", 1, 0);
        Store("again", true, Me, "rival", 0, 3);
        // Two saves under one id leave a single row, holding the second scores (0 to 3, a loss).
        Assert.Equal(1, Count("BattleHistoryManager.HistoryEntry"));
        Assert.Equal("Loss", State(Row + ".LocalPlayerMatchResult"));
    }

    [Fact]
    public void WatchStartsTheReplayHandsOnItsEnemyAndShareNeedsAClan()
    {
        Boot();
        Assert.Equal("watched", Watch().ReplayData.Id);
        Assert.IsType<GameState_WatchReplay>(GameState.Current);
        Assert.Same(PlayerCache.GetOrAddPlayer("rival"), GUIPlayerInfoManager.Instance.EnemyPlayer.PlayerObject);
        // This first Share runs before the player has a clan and is expected to record no event.
        // Only the Share after CreateClan is recorded, after the watch event.
        Call(Row + ".Share");
        ServerAPI_Clan.CreateClan(Me, "Iron Owls", "desc", new ClanCustomisation(), 0, true, false, "North");
        Frames(1);
        Call(Row + ".Share");
        Assert.Equal(new[] { "watch", "share" }, DDNA.Instance.RecordedEvents.Where(e => e.Name == "replay").Select(e => e.GetParam("UIType")));
        // Dated one minute in the future, so this replay becomes the top row and Watch opens it
        // against the AI.
        Store("versusAI", true, Me, AI, 1, 0, -1);
        Call(Row + ".Watch");
        Assert.Equal("Sergeant Rusk", Label("PlayerInfoManager/EnemyPlayer.Name"));
        // Expected to run without throwing while the enemy is the AI.
        Call("PlayerInfoManager/EnemyPlayer.ViewClan");
    }

    [Fact]
    public void ReplayViewerListsRankedReplaysOfTheChosenArena()
    {
        Boot();
        string name;
        Store("ranked", true, Me, "rival", 1, 0);
        Store("rankedAI", true, "rival", AI, 1, 0);
        Store("friendly", false, Me, "rival", 1, 0);
        Store("otherArena", true, Me, "rival", 1, 0, 0, 2);
        // Picks arena 1. Only "ranked" qualifies until AI replays are allowed: "friendly" is
        // unranked and "otherArena" is in arena 2. "rankedAI" does not involve the player yet
        // appears after AllowAI, so the list is not limited to the player's own games.
        UIMappings.Resolve("ReplayViewer.CurrentArena", out name).SetLabel(name, "1");
        Frames(1);
        Assert.Equal("1", Label("ReplayViewer.CurrentArena"));
        Assert.Equal("ranked", Label("ReplayViewer/ReplayEntry[0].Id"));
        Assert.Equal(1, Count("ReplayViewer.ReplayEntry"));
        Call("ReplayViewer.AllowAI");
        Assert.Equal(2, Count("ReplayViewer.ReplayEntry"));
        Store("newer", true, Me, AI, 0, 1);
        // The newer replay appears only after Refresh and a frame.
        Call("ReplayViewer.Refresh");
        Frames(1);
        Assert.Equal(3, Count("ReplayViewer.ReplayEntry"));
    }

    [Fact]
    public void ReplayControlsSetTheSpeedAndRestartFromTheSameReplay()
    {
        Boot();
        BattleRoom room = Watch(TauntCommand.SetupNew(0, 0, TimeManager.Now.AddSeconds(0.5)));
        Call("ReplayControls.ReplaySpeed_2x");
        // The taunt is due 0.5 s into the replay. At 2x speed, 0.3 s of server time covers 0.6 s
        // of replay, so the taunt is already showing.
        Later(0.3);
        Assert.True(GUIBattleTauntManager.Instance.IsTaunting(0));
        Call("ReplayControls.ReplaySpeed_Pause");
        Assert.Equal(0.0, room.Simulation.TimeMultiplier);
        // Restart builds a new room over the same ReplayData, and the taunt plays again once 0.6 s
        // have passed.
        Call("ReplayControls.Restart");
        BattleRoom restarted = Singleton<BattleManager>.Instance.CurrentGame;
        Assert.NotSame(room, restarted);
        Assert.Same(room.ReplayData, restarted.ReplayData);
        Later(0.6);
        Assert.True(GUIBattleTauntManager.Instance.IsTaunting(0));
    }

    /// <summary>
    /// A multiplier maps to the smallest listed speed at or above it: 0.75 gives "1" and 3 gives
    /// "4". Above every listed speed, as with 5, the state is empty.
    /// </summary>
    [Theory]
    [InlineData(0.75, "1")]
    [InlineData(3.0, "4")]
    [InlineData(5.0, "")]
    public void ReplaySpeedStateRoundsUpToTheListedSpeeds(double multiplier, string state)
    {
        Boot();
        Watch().Simulation.SetTimeMultiplier(multiplier);
        Assert.Equal(state, State("ReplayControls.ReplaySpeed"));
    }

    [Fact]
    public void WatchedReplayRunsItsTauntsAtTheirTimes()
    {
        Boot();
        // The bubble is on the side-1 command tower, and the taunt is due 2 s in. After 1 s it is
        // still off, after 2.5 s it is on, and one frame later it is off again.
        BattleRoom room = Watch(TauntCommand.SetupNew(2, 1, TimeManager.Now.AddSeconds(2)));
        GUITauntMappings bubble = Place(room, "CommandTower", 1).GameObject.GetComponent<GUITaunt>().Mappings;
        Later(1.0);
        Assert.Equal("Disabled", bubble.GetState("Taunting"));
        Later(1.5);
        Assert.Equal("Enabled", bubble.GetState("Taunting"));
        Assert.Equal("Oops!", ((UIMappings)bubble.GetObject("PlayerTaunt", 0)).GetLabel("MessageText"));
        Frames(1);
        Assert.Equal("Disabled", bubble.GetState("Taunting"));
    }

    [Fact]
    public void BattleTauntsSelectWrapAndSendThroughTheCommandStream()
    {
        Boot();
        Entity tower = Place(StartBattle(), "CommandTower", 0);
        const string taunts = "BattleTauntManager/Taunts";
        Assert.Equal("Hello there!", Label(taunts + "[0].MessageText"));
        // Selection wraps. Stepping back from taunt 0 selects taunt 4, and stepping forward from
        // there returns to 0, so the list has five taunts.
        Call(taunts + "[0].SelectPrevious");
        Assert.Equal("Enabled", State(taunts + "[4].Selected"));
        Call(taunts + "[0].SelectNext");
        Assert.Equal("Enabled", State(taunts + "[0].Selected"));
        Call(taunts + "[3].Select");
        // Send goes through the command stream, so the tower's bubble stays off until time moves
        // on by 0.1 s.
        Call(taunts + "[0].Send");
        Assert.Equal("Disabled", tower.GUIDisplay.Mappings.GetState("Taunting"));
        Later(0.1);
        Assert.Equal("Enabled", tower.GUIDisplay.Mappings.GetState("Taunting"));
        Assert.Equal("That one is mine!", GUIBattleTauntManager.Instance.GetPlayerTaunt(0).GetLabel("MessageText"));
        // Selecting another taunt in code clears taunt 3's Selected state. The final Send is
        // expected not to throw.
        GUIBattleTauntManager.Instance.SelectedTaunt = GUIBattleTauntManager.Instance.GetPlayerTaunt(1);
        Assert.Equal("Disabled", State(taunts + "[3].Selected"));
        Call(taunts + "[0].Send");
    }

    /// <summary>
    /// Two sends leave the cooldown off and a third turns it on; 10.5 s later it has ended. In a
    /// replay room the cooldown is on with no sends at all.
    /// </summary>
    [Theory]
    [InlineData(false, 2, 0.0, "Disabled")]
    [InlineData(false, 3, 0.0, "Enabled")]
    [InlineData(false, 3, 10.5, "Disabled")]
    [InlineData(true, 0, 0.0, "Enabled")]
    public void TauntCooldownHoldsAfterMaxTauntsWithinMaxTauntTimeAndInReplays(bool replay, int sends, double secondsLater, string cooldown)
    {
        Boot();
        StartBattle(replay ? BattleRoom.GameType.Replay : BattleRoom.GameType.Multiplayer);
        for (int i = 0; i < sends; i++)
        {
            Call("BattleTauntManager/Taunts[0].Send");
        }
        // Time moves here without a frame, so the state is expected to follow the clock alone.
        ServerAPI_Time.Offset += TimeSpan.FromSeconds(secondsLater);
        Assert.Equal(cooldown, State("BattleTauntManager.TauntCooldown"));
    }

    [Fact]
    public void UnitOverlayShowsHealthDeployFortificationAmmoAndTeam()
    {
        Boot();
        BattleRoom room = StartBattle();
        GUIPlayerInfoManager.Instance.SetEnemyAI(GameData<GameData_LocalAI>.Instance.GetFirstOpponent());
        Entity jeep = Place(room, "Jeep", 0, false), mortar = Place(room, "Mortar", 1);
        GUIDisplayMappings own = jeep.GUIDisplay.Mappings, enemy = mortar.GUIDisplay.Mappings;
        // The Jeep is placed undeployed, yet its deploy scale already reads 1.0.
        Assert.Equal(1.0f, own.GetValue("DeployScale"));
        jeep.Health.CurrentHealth = FixedFloat.FromFloatValue(79.5f);
        // A health of 79.5 shows as "80", so the label rounds rather than truncates.
        Assert.Equal("80", own.GetLabel("CurrentHealth"));
        jeep.Health.Fortification = Place(room, "TrooperShield", 0);
        Assert.Equal("Enabled", own.GetState("IsFortified"));
        mortar.LimitedAmmo.UseAmmo();
        // One shot leaves the Mortar at 5, the same count the LimitedAmmo test reaches.
        Assert.Equal(5.0f, enemy.GetValue("CurrentAmmo"));
        // Side 1 is shown as "Team2". The enemy's team colour comes from the AI opponent set at
        // the start and differs from the own unit's colour.
        Assert.Equal("Team2", mortar.GameObject.GetComponent<GUITaunt>().Mappings.GetState("Team"));
        Assert.Equal(GUIPlayerInfoManager.Instance.EnemyPlayer.Customisation.TeamColour, enemy.GetValue("TeamColour"));
        Assert.NotEqual(own.GetValue("TeamColour"), enemy.GetValue("TeamColour"));
    }

    /// <summary>
    /// Cases: an undeployed own Jeep shows Deploying, a deployed enemy Jeep UnitNoHPBar, an own
    /// Mortar Unit and an own Sniper Camouflaged. An undeployed enemy Sniper shows None in a live
    /// match but Deploying in a replay. An enemy CommandTower shows Warship.
    /// </summary>
    [Theory]
    [InlineData("Jeep", 0, false, false, "Deploying")]
    [InlineData("Jeep", 1, true, false, "UnitNoHPBar")]
    [InlineData("Mortar", 0, true, false, "Unit")]
    [InlineData("Sniper", 0, true, false, "Camouflaged")]
    [InlineData("Sniper", 1, false, false, "None")]
    [InlineData("Sniper", 1, false, true, "Deploying")]
    [InlineData("CommandTower", 1, true, false, "Warship")]
    public void UnitOverlayTypeFollowsDeployCamoTowerAndSide(string cardId, int side, bool deployed, bool replay, string type)
    {
        Boot();
        Entity unit = Place(StartBattle(replay ? BattleRoom.GameType.Replay : BattleRoom.GameType.Multiplayer), cardId, side, deployed);
        Assert.Equal(type, unit.GUIDisplay.Mappings.GetState("Type"));
    }

    /// <summary>
    /// Pulls commands until the stream returns null, marking each one processed, and returns them
    /// in the order they were served.
    /// </summary>
    private static SimulationCommand[] Drain(CommandStream stream)
    {
        List<SimulationCommand> order = new List<SimulationCommand>();
        for (SimulationCommand command = stream.GetNextCommand(); command != null; command = stream.GetNextCommand())
        {
            stream.ProcessedCommand(command);
            order.Add(command);
        }
        return order.ToArray();
    }

    [Fact]
    public void CommandStreamRunsOldestThenLowestIdAndOnlyNonTimeCriticalAfterTheFinish()
    {
        GameSimulation simulation = new GameSimulation();
        DateTime t = TimeManager.Now;
        TauntCommand late = TauntCommand.SetupNew(0, 0, t.AddSeconds(2)), first = TauntCommand.SetupNew(0, 0, t.AddSeconds(1));
        TauntCommand second = TauntCommand.SetupNew(0, 0, t.AddSeconds(1)), early = TauntCommand.SetupNew(0, 0, t);
        CommandStream stream = new CommandStream();
        // first is added twice but served once. first and second share a time, and first wins
        // because it was set up before second, even though second was added earlier.
        Array.ForEach(new CommandBase[] { late, second, first, early, first }, stream.AddCommand);
        Assert.Equal(new SimulationCommand[] { early, first, second, late }, Drain(stream));
        // Rewinding to t+1 s serves again only what comes after that time, which is late.
        stream.RewindCommandsTo(t.AddSeconds(1));
        Assert.Equal(new SimulationCommand[] { late }, Drain(stream));

        // After RewindAllCommands, the four taunts run again while the simulation is finished. The
        // spawn is held back until Finished is cleared, and then it comes next.
        SpawnCommand spawn = SpawnCommand.SetupNew(new Card("Jeep", 1), 0, FixedVector2.Zero, t);
        stream.AddCommand(spawn);
        stream.RewindAllCommands();
        simulation.Finished = true;
        Assert.Equal(4, Drain(stream).Length);
        simulation.Finished = false;
        Assert.Same(spawn, stream.GetNextCommand());
    }

    /// <summary>
    /// A spawn sent now counts as too delayed after 2.1 s but not after 1.5 s. Receiving the
    /// command clears the flag in either case.
    /// </summary>
    [Theory]
    [InlineData(1.5, false)]
    [InlineData(2.1, true)]
    public void PendingSpawnCommandIsTooDelayedTwoSecondsAfterItWasSent(double seconds, bool delayed)
    {
        Boot();
        PendingBattleCommandManager pending = new PendingBattleCommandManager();
        SpawnCommand command = SpawnCommand.SetupNew(new Card("Jeep", 1), 0, FixedVector2.Zero, TimeManager.Now);
        pending.AddPendingCommand(command);
        ServerAPI_Time.Offset += TimeSpan.FromSeconds(seconds);
        Assert.Equal(delayed, pending.CommandTooDelayed);
        pending.RecievedCommand(command);
        Assert.False(pending.CommandTooDelayed);
    }

    [Fact]
    public void LimitedAmmoStartsFullStopsAtZeroAndSerialises()
    {
        Boot();
        LimitedAmmo ammo = new LimitedAmmo { Definition = GameData<GameData_Cards>.Instance.GetCard("Mortar").LimitedAmmoDefinition };
        ammo.InitialiseAmmos();
        ammo.UseAmmo();
        EntityDataSerialiser serialiser = new EntityDataSerialiser();
        ammo.Serialise(serialiser);
        LimitedAmmo copy = new LimitedAmmo();
        copy.Deserialise(new EntityDataDeserialiser(new World(), serialiser.ToArray()));
        // The ammo starts full from the Mortar card's definition and reads 5 after one use and a
        // round trip through the serialiser. Six more uses stop at 0 rather than going below.
        Assert.Equal(5, copy.CurrentAmmo);
        Enumerable.Range(0, 6).ToList().ForEach(i => copy.UseAmmo());
        Assert.Equal(0, copy.CurrentAmmo);
    }

    /// <summary>
    /// The values 0.5, 0.4 and 0.2 give 0.74 in any order: the largest counts in full and the
    /// others add less. Negative values mirror this, and equal positive and negative sets cancel to
    /// 0.
    /// </summary>
    [Theory]
    [InlineData(new[] { 0.5, 0.4, 0.2 }, 0.74)]
    [InlineData(new[] { 0.2, 0.5, 0.4 }, 0.74)]
    [InlineData(new[] { -0.2, -0.5, -0.4 }, -0.74)]
    [InlineData(new[] { 0.5, -0.4, 0.4, -0.5 }, 0.0)]
    public void ModifierListDiminishesAllButTheLargestAndRoundTripsItsSources(double[] values, double expected)
    {
        Boot();
        BattleRoom room = StartBattle();
        ModifierList list = new ModifierList(), copy = new ModifierList();
        foreach (double value in values)
        {
            list.AddModifier(Place(room, "Jeep", 0), FixedFloat.FromDoubleValue(value));
        }
        Assert.Equal(FixedFloat.FromDoubleValue(expected), list.Modifier);
        EntityDataSerialiser serialiser = new EntityDataSerialiser();
        list.Serialise(serialiser);
        copy.Deserialise(new EntityDataDeserialiser(room.World, serialiser.ToArray()));
        // A further -0.1 added to both lists must give the same total, which checks that the copy
        // kept every source, not just the sum.
        list.AddModifier(room.World.Entities[0], FixedFloat.FromDoubleValue(-0.1));
        copy.AddModifier(room.World.Entities[0], FixedFloat.FromDoubleValue(-0.1));
        Assert.Equal(list.Modifier, copy.Modifier);
    }

    /// <summary>
    /// With the data below, LowestHP 2 picks units 1 and 3 (40 and 20 health) and skips the
    /// untargetable unit at 10. LowestHPRatio 1 picks unit 1 (ratio 0.2). A maxUnits of 0 switches
    /// all four for All but none for FirstUnitsInList, and -1 switches none. The Jeep at index 5
    /// never switches.
    /// </summary>
    [Theory]
    [InlineData(ChangerType.FirstUnitsInList, 2, "0,1")]
    [InlineData(ChangerType.LowestHP, 2, "1,3")]
    [InlineData(ChangerType.LowestHPRatio, 1, "1")]
    [InlineData(ChangerType.Random, 4, "0,1,2,3")]
    [InlineData(ChangerType.All, 0, "0,1,2,3")]
    [InlineData(ChangerType.LowestHP, 9, "0,1,2,3")]
    [InlineData(ChangerType.FirstUnitsInList, 0, "")]
    [InlineData(ChangerType.All, -1, "")]
    public void SideChangerSwitchesTheSelectedSwitchableUnits(ChangerType type, int maxUnits, string switched)
    {
        Boot();
        BattleRoom room = StartBattle();
        EntityDefinition switchable = new EntityDefinition { DeployDefinition = new DeployDefinition { CanSwitchSide = true } };
        // Pairs of current and max health for five units: 80/100, 40/200, 60/60, 20/25 and 10/10.
        // The fifth unit is made untargetable, and a Jeep from its card is added last.
        int[] health = { 80, 100, 40, 200, 60, 60, 20, 25, 10, 10 };
        List<Entity> units = new List<Entity>();
        for (int i = 0; i < health.Length; i += 2)
        {
            units.Add(room.World.SpawnEntity(switchable, 0, 0, 1, FixedVector2.Zero, FixedFloat.Zero));
            units[i / 2].Health = new Health { CurrentHealth = health[i], MaxHealth = health[i + 1] };
        }
        units[4].IsTargetable = false;
        units.Add(Place(room, "Jeep", 0));
        EntitySideChanger.SwitchUnits(units, type, maxUnits);
        Assert.Equal(switched, string.Join(",", Enumerable.Range(0, units.Count).Where(i => units[i].Side == 1)));
    }
}
