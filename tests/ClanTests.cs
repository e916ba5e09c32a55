/*
 * Runs clan features against the booted test game and the LocalServer store. It checks the player
 * info panel, the clan screen, friendly battles, the clan status poll, tool processes, the player
 * cache, request tracking, delayed execution and rank permissions. Boot creates a second stored
 * player, p2, and a clan through ServerAPI_Clan, then advances frames so the requests complete.
 * Most tests likewise advance frames after each call before asserting. The static _p2 is replaced
 * on every Boot, and tests read it only after booting. Stored reads the persisted clan1 object
 * back from LocalServer, so tests can tell pending UI edits from saved data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DeltaDNA;
using PlayerIOClient;
using Xunit;

public class ClanTests
{
    /// <summary>
    /// Both prefixes end in a dot, so a member name appends directly.
    /// </summary>
    const string Local = "PlayerInfoManager/LocalPlayer.", Viewed = "PlayerInfoManager/ViewedPlayer.";
    static Player _p2;

    // Boots with a stored player p2 and clan1, led by the local player (p2 a Member) or by p2.
    static Clan Boot(bool localLeads, bool tools = false, int rating = 0, bool open = true, bool inviteOnly = false, string location = "North")
    {
        // tools is passed straight to TestGame.Boot. The rank and tool tests rely on it.
        TestGame.Boot(tools);
        _p2 = new Player { Id = "p2" };
        _p2.LoadOrCreate();
        // Caching this instance means later lookups of "p2" return the same Player object the
        // tests assert on.
        PlayerCache.AddPlayer(_p2);
        // The other arguments go unchanged into the clan's rating requirement, open flag,
        // invite-only flag and location. Stored and the room name both expect the created clan's
        // id to be clan1.
        ClanServerRequest_Create request = ServerAPI_Clan.CreateClan(localLeads ? TestGame.Player.Id : "p2", "Iron Owls", "desc", new ClanCustomisation(), rating, open, inviteOnly, location);
        // One frame completes the create request before request.Clan is used.
        TestGame.Frames(1);
        if (localLeads)
        {
            // p2 joins only when the local player leads. When p2 leads, the clan starts with p2
            // alone, which is why a later Leave shows "1/50".
            request.Clan.Management.Join("p2");
            TestGame.Frames(1);
        }
        return request.Clan;
    }

    /// <summary>
    /// Always boots with the local player leading, then overrides both ranks, so a rank such as
    /// Member can be given to the local player.
    /// </summary>
    static Clan BootWithRanks(string localRank, string p2Rank, bool tools = false)
    {
        Clan clan = Boot(true, tools);
        clan.Management.SetRank(TestGame.Player.Id, localRank);
        clan.Management.SetRank("p2", p2Rank);
        TestGame.Frames(1);
        return clan;
    }

    /// <summary>
    /// Joins several labels with "|", so one assert checks them all. S does the same with states.
    /// </summary>
    static string L(params string[] paths) { return string.Join("|", paths.Select(TestGame.Label)); }

    static string S(params string[] paths) { return string.Join("|", paths.Select(TestGame.State)); }

    /// <summary>
    /// Resolves the path to its owning object and the final member name, then writes the text as if
    /// it were typed in.
    /// </summary>
    static void Set(string path, string text)
    {
        string name;
        UIMappings.Resolve(path, out name).SetLabel(name, text);
    }

    static string Stored(params string[] keys)
    {
        DatabaseObject clan = LocalServer.GetObject("Clans", "clan1");
        // Members is the number of parsed member entries, and RatingRequired is read as an int.
        // Open, InviteOnly and Disbanded default to false when absent. Any other key is read as a
        // string.
        return string.Join("|", keys.Select(k => k == "Members" ? ClanMember_Parser.GetEntries(clan).Count.ToString() : k == "RatingRequired" ? clan.GetInt(k).ToString()
            : k == "Open" || k == "InviteOnly" || k == "Disbanded" ? clan.GetBool(k, false).ToString() : clan.GetString(k)));
    }

    /// <summary>
    /// Views p2 as the local leader, promotes to Elder, demotes back, and kicks, which drops the
    /// stored members from 2 to 1. It then checks an AI opponent and the default-alias prompt.
    /// </summary>
    [Fact]
    public void PlayerInfoShowsThePlayersAndPromotesDemotesAndKicks()
    {
        Boot(true);
        GUIPlayerInfoManager.Instance.SetEnemyPlayer(_p2);
        TestGame.Call("PlayerInfoManager/EnemyPlayer.ViewPlayer");
        Assert.Equal("p2|Player|Level 1|0/20|0|Iron Owls", L(Viewed + "PlayerId", Viewed + "Name", Viewed + "Level", Viewed + "XPOutOf", Viewed + "Rating", Viewed + "ClanName"));
        Assert.Equal("Leader|Member|Enabled", S(Local + "ClanRank", Viewed + "ClanRank", Viewed + "IsInMyClan"));
        TestGame.Call(Viewed + "Promote");
        TestGame.Frames(1);
        Assert.Equal("Elder", S(Viewed + "ClanRank"));
        TestGame.Call(Viewed + "Demote");
        TestGame.Frames(1);
        Assert.Equal("Member", S(Viewed + "ClanRank"));
        TestGame.Call(Viewed + "KickPlayer");
        TestGame.Frames(1);
        Assert.Equal("Disabled", S(Viewed + "IsInClan"));
        Assert.Equal("1", Stored("Members"));
        Assert.Contains(DDNA.Instance.RecordedEvents, e => e.Name == "kickedClan");

        GUIPlayerInfoManager.Instance.SetEnemyAI(GameData<GameData_LocalAI>.Instance.GetOpponent("Sergeant"));
        Assert.Equal("Sergeant Rusk|900|Level 4", L("PlayerInfoManager/EnemyPlayer.Name", "PlayerInfoManager/EnemyPlayer.Rating", "PlayerInfoManager/EnemyPlayer.Level"));
        // The prompt stays enabled while the default alias is in use, and clears once a custom
        // alias is set.
        Assert.Equal("Enabled", S("PlayerInfoManager.NeedToChangePlayerName"));
        TestGame.Player.PlayerInfo.UseDefaultAlias = false;
        TestGame.Player.PlayerInfo.Alias = "Owl";
        Assert.Equal("Disabled", S("PlayerInfoManager.NeedToChangePlayerName"));
    }

    /// <summary>
    /// Each edit changes only the screen until SaveChanges. Rating goes 0 to 100, Open becomes
    /// Closed, and the location becomes the southern one.
    /// </summary>
    [Fact]
    public void ClanScreenKeepsPendingEditsUntilSaveChangesSendsThem()
    {
        Singleton<ClanView>.Instance.ViewClan(Boot(true));
        Assert.Equal("Iron Owls|Player|2/50|clan1", L("Clan.ClanName", "Clan.ClanCurrentLeader", "Clan.ClanMemberCount", "Clan.ClanId"));
        Set("Clan.ClanDescription", "No noob");
        TestGame.Call("Clan.IncreaseRequiredRating");
        TestGame.Call("Clan.SetType");
        TestGame.Call("Clan.ChangeLocation");
        TestGame.Frames(1);
        Assert.Equal("No noob|100|Closed|Southern Coast", L("Clan.ClanDescription", "Clan.ClanRatingRequirement", "Clan.ClanType", "Clan.ClanLocation"));
        // Before saving, the store still holds the values Boot created.
        Assert.Equal("desc|0|True|North", Stored("Description", "RatingRequired", "Open", "LocationId"));
        TestGame.Call("Clan.SaveChanges");
        TestGame.Frames(1);
        // After saving, every field is stored, and the description comes back masked as "No ****".
        Assert.Equal("No ****|100|False|South", Stored("Description", "RatingRequired", "Open", "LocationId"));
        Assert.Equal("Closed", S("Clan.ClanTypeState"));
    }

    /// <summary>
    /// An empty description sends the default text instead.
    /// </summary>
    [Theory]
    [InlineData("Rematch at noon?", "Rematch at noon?")]
    [InlineData("", "Who is up for a friendly battle?")]
    public void FriendlyBattleSendsItsMessageToTheClanRoomAndIsThenDisabled(string description, string sent)
    {
        Boot(true);
        Assert.Equal("Enabled", S("ClanBattle.FriendlyBattleAvailable"));
        Set("ClanBattle.Description", description);
        TestGame.Call("ClanBattle.Create");
        TestGame.Frames(1);
        // Single requires exactly one message sent to the clan's room.
        Message message = LocalServer.GetRoom("Clan_clan1").ReceivedMessages.Single().Message;
        Assert.Equal("CreateFriendlyBattle:" + sent, message.Type + ":" + message.GetString(0));
        Assert.Equal("Disabled", S("ClanBattle.FriendlyBattleAvailable"));
    }

    /// <summary>
    /// The clan and membership records are written straight into the store. The status checker only
    /// picks them up once at least a minute of server time has passed since the last poll.
    /// </summary>
    [Fact]
    public void StatusCheckerPollsAtMostOnceAMinuteAndFiresJoinAndLeave()
    {
        TestGame.Boot();
        Player player = TestGame.Player;
        DatabaseObject clan = new DatabaseObject().Set("Name", "Sky Owls");
        clan.Set("Members", new DatabaseArray().Add(ClanMember_Parser.CreateEntry(player.Id, ClanMember.Rank.Leader, 0)));
        LocalServer.PutObject("Clans", "clan9", clan);
        LocalServer.PutObject("ClanMembers", player.Id, new DatabaseObject().Set("Clan", "clan9"));
        ServerAPI_Time.Offset = TimeSpan.FromSeconds(30);
        TestGame.Frames(3);
        // At 30 s no poll has happened yet, so no clan is known.
        Assert.Null(player.Clan);
        ServerAPI_Time.Offset = TimeSpan.FromSeconds(61);
        // At 61 s the first poll finds the membership and records the clan id.
        TestGame.Frames(3);
        Assert.Equal("Sky Owls|clan9", player.Clan.Information.Name + "|" + player.PlayerClanData.LastClanId);

        player.Clan.Management.Leave();
        TestGame.Frames(3);
        // Leaving does not clear LastClanId until the next poll.
        Assert.Equal("clan9", player.PlayerClanData.LastClanId);
        // 122 s is 61 s after the previous poll, so the next poll runs and clears the id to "".
        ServerAPI_Time.Offset = TimeSpan.FromSeconds(122);
        TestGame.Frames(3);
        Assert.Equal("", player.PlayerClanData.LastClanId);
    }

    /// <summary>
    /// With true, the flag starts off and the toggle turns it on. With false, it starts on.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)] // already forced: the button shows it on, and Execute keeps it
    public void ToolsForceTrainingArenaSetsTheViewedPlayersArena(bool toggle)
    {
        Boot(true, true);
        _p2.PlayerRating.ForceTrainingArena = !toggle;
        // Saves p2's starting flag, and the frames let that complete before p2 is viewed.
        _p2.RequestSave();
        TestGame.Frames(2);
        GUIPlayerInfoManager.Instance.SetViewedPlayer(_p2);
        Assert.Equal(toggle ? "False" : "True", S("ToolProcess_ForceTrainingArena.ForceArena"));
        if (toggle) TestGame.Call("ToolProcess_ForceTrainingArena.ToggleForceArena");
        Set("ToolProcess_ForceTrainingArena.Arena", "2");
        TestGame.Call("ToolProcess_ForceTrainingArena.Execute");
        TestGame.Frames(4);
        Assert.Equal("True|2", _p2.PlayerRating.ForceTrainingArena + "|" + _p2.PlayerRating.Arena);
    }

    /// <summary>
    /// Kicking p2 leaves 1 member. Kicking the local leader changes nothing: 2 members, still in
    /// the clan.
    /// </summary>
    [Theory]
    [InlineData(false, "1|False")]
    [InlineData(true, "2|True")]
    public void ToolsKickPlayerFromClanNeverKicksTheLeader(bool targetIsLeader, string membersAndInClan)
    {
        Boot(true, true);
        Player target = targetIsLeader ? TestGame.Player : _p2;
        GUIPlayerInfoManager.Instance.SetViewedPlayer(target);
        TestGame.Call("ToolProcess_KickPlayerFromClan.Execute");
        TestGame.Frames(4);
        Assert.Equal(membersAndInClan, Stored("Members") + "|" + (target.Clan != null));
    }

    /// <summary>
    /// A Member rises to Elder under an unchanged Leader. A CoLeader rises to Leader, and the old
    /// leader drops to CoLeader.
    /// </summary>
    [Theory]
    [InlineData("Member", "Elder|Leader")]
    [InlineData("CoLeader", "Leader|CoLeader")]
    public void ToolProcessPromoteRaisesOneRankAndDemotesTheLeaderOnAHandOver(string from, string p2AndLocalRanks)
    {
        BootWithRanks("Leader", from, true);
        Singleton<ToolManager>.Instance.AddProcess(new ToolProcess_Promote("p2"));
        TestGame.Frames(6);
        Assert.Equal(p2AndLocalRanks, _p2.ClanMemberInfo.MemberRank + "|" + TestGame.Player.ClanMemberInfo.MemberRank);
    }

    [Theory]
    [InlineData("Name")]
    [InlineData("Description")]
    public void ToolProcessesSetTheClansNameAndDescription(string field)
    {
        Clan clan = Boot(true, true);
        Singleton<ToolManager>.Instance.AddProcess(field == "Name" ? (ToolProcess_ClanModification)new ToolProcess_SetClanName("clan1", "Steel") : new ToolProcess_SetClanDescription("clan1", "Steel"));
        TestGame.Frames(3);
        // Both the stored record and the in-memory clan must show the new value.
        Assert.Equal("Steel|Steel", Stored(field) + "|" + (field == "Name" ? clan.Information.Name : clan.Information.Description));
    }

    /// <summary>
    /// Repeated requests for an id return the same object. After two frames, the stored p2 is
    /// Loaded and the unknown id is in Error.
    /// </summary>
    [Fact]
    public void PlayerCacheKeepsOnePlayerPerIdAndLoadsItOverFrames()
    {
        Boot(false);
        PlayerCache.Clear();
        Player cached = PlayerCache.GetOrAddPlayer("p2"), missing = PlayerCache.GetOrAddPlayer("nobody");
        Assert.Same(cached, PlayerCache.GetOrAddPlayer("p2"));
        TestGame.Frames(2);
        Assert.Equal("Loaded|Error", cached.State + "|" + missing.State);
    }

    [Fact]
    public void ModificationActionListMatchesResponsesByRequestIdAndFailsAllOnDisconnect()
    {
        PlayerModificationActionList list = new PlayerModificationActionList();
        PlayerModificationRequest_Base first = new PlayerModificationRequest_Base(), second = new PlayerModificationRequest_Base();
        list.AddRequest(first);
        list.AddRequest(second);
        // The response names the second request's id, so only that request succeeds. On the next
        // Update, the first request stays in progress with an empty result.
        list.OnMessage(Message.Create("ActionResponse", second.RequestId, "Done"));
        list.Update();
        Assert.Equal("1|True|", list.NumberOfActionsInProgress + "|" + second.Succeeded + "|" + first.Result);
        // A disconnect fails every request still open, and on Update the first request reads
        // "Error".
        list.OnDisconnect();
        list.Update();
        Assert.Equal("0|Error", list.NumberOfActionsInProgress + "|" + first.Result);
    }

    /// <summary>
    /// Delay 0 runs on the first Update, and so does an entry scheduled while it runs. The 0.05 s
    /// entry waits until after the 60 ms sleep. The third argument reaches the callback as its
    /// first parameter.
    /// </summary>
    [Fact]
    public void DelayedExecutionRunsEntriesWhenDueIncludingOnesAddedWhileRunning()
    {
        List<string> ran = new List<string>();
        ServerAPI_DelayedExecution.Schedule(0.05f, (a, b) => ran.Add("late"));
        ServerAPI_DelayedExecution.Schedule(0f, (a, b) => { ran.Add((string)a); ServerAPI_DelayedExecution.Schedule(0f, (c, d) => ran.Add("added")); }, "now");
        ServerAPI_DelayedExecution.Update();
        Assert.Equal("now|added", string.Join("|", ran));
        Thread.Sleep(60);
        ServerAPI_DelayedExecution.Update();
        Assert.Equal("now|added|late", string.Join("|", ran));
    }

    /// <summary>
    /// Columns are the viewed p2's CanPromote, CanDemote and CanKick, then the local
    /// CanModifyMembers, CanModifyProperties and IsLeader. A CoLeader can demote but not promote an
    /// Elder, and can promote but not demote a Member. An Elder can kick only a Member. Equal ranks
    /// give nothing. With tools, a Member gets all three over an Elder but none over a Leader.
    /// </summary>
    [Theory]
    [InlineData(false, "Leader", "CoLeader", "Enabled|Enabled|Enabled|True|True|True")]
    [InlineData(false, "CoLeader", "Elder", "Disabled|Enabled|Enabled|True|True|False")]
    [InlineData(false, "CoLeader", "Member", "Enabled|Disabled|Enabled|True|True|False")]
    [InlineData(false, "Elder", "Member", "Disabled|Disabled|Enabled|True|False|False")]
    [InlineData(false, "Elder", "Elder", "Disabled|Disabled|Disabled|True|False|False")]
    [InlineData(false, "Member", "Elder", "Disabled|Disabled|Disabled|False|False|False")]
    [InlineData(true, "Member", "Elder", "Enabled|Enabled|Enabled|False|False|False")]
    [InlineData(true, "Member", "Leader", "Disabled|Disabled|Disabled|False|False|False")]
    [InlineData(false, "NotLoaded", "Elder", "Disabled|Disabled|Disabled|False|False|False")]
    public void RankRulesDecidePromoteDemoteKickAndTheClanPermissions(bool tools, string localRank, string p2Rank, string expected)
    {
        // "NotLoaded" boots as Member and then drops the member info, so every permission reads
        // false.
        BootWithRanks(localRank == "NotLoaded" ? "Member" : localRank, p2Rank, tools);
        if (localRank == "NotLoaded") TestGame.Player.ClanMemberInfo = null;
        GUIPlayerInfoManager.Instance.SetViewedPlayer(_p2);
        Assert.Equal(expected, S(Viewed + "CanPromote", Viewed + "CanDemote", Viewed + "CanKick") + "|" +
            ClanPermissions.CanModifyMembers() + "|" + ClanPermissions.CanModifyProperties() + "|" + ClanPermissions.IsLeader());
    }

    /// <summary>
    /// Promoting a CoLeader hands over the lead, and the local player becomes CoLeader. When the
    /// leader leaves, p2 leads and the local rank reads "".
    /// </summary>
    [Theory]
    [InlineData("Promote", "Leader|CoLeader")]
    [InlineData("Leave", "Leader|")]
    public void TheLeadPassesOnPromotingACoLeaderOrWhenTheLeaderLeaves(string action, string p2AndLocalRanks)
    {
        Clan clan = BootWithRanks("Leader", "CoLeader");
        GUIPlayerInfoManager.Instance.SetViewedPlayer(_p2);
        if (action == "Promote") TestGame.Call(Viewed + "Promote"); else clan.Management.Leave();
        TestGame.Frames(1);
        Assert.Equal(p2AndLocalRanks, S(Viewed + "ClanRank", Local + "ClanRank"));
    }

    /// <summary>
    /// Only a Leader's disband marks the clan Disbanded and empties it. From a CoLeader, the clan
    /// keeps both members.
    /// </summary>
    [Theory]
    [InlineData("Leader", "True|0|False")]
    [InlineData("CoLeader", "False|2|True")]
    public void OnlyTheLeaderCanDisbandTheClan(string localRank, string disbandedMembersInClan)
    {
        Singleton<ClanView>.Instance.ViewClan(BootWithRanks(localRank, "Leader"));
        TestGame.Call("Clan.Disband");
        TestGame.Frames(1);
        Assert.Equal(disbandedMembersInClan, Stored("Disbanded", "Members") + "|" + (_p2.Clan != null));
    }

    /// <summary>
    /// p2 leads and the local player is outside the clan. An open clan with no rating bar is joined
    /// directly, and a 100 bar blocks both joining and asking. A closed clan records a join
    /// request. An invite-only clan does neither.
    /// </summary>
    [Theory]
    [InlineData(true, false, 0, "True|True|False")]
    [InlineData(true, false, 100, "False|False|False")]
    [InlineData(false, false, 0, "True|False|True")]
    [InlineData(false, true, 0, "True|False|False")]
    public void ClanScreenViewedFromPlayerInfoAppliesToAnOpenClanAndAsksAClosedOne(bool open, bool inviteOnly, int rating, string meetsJoinsAsks)
    {
        Clan clan = Boot(false, false, rating, open, inviteOnly);
        GUIPlayerInfoManager.Instance.SetViewedPlayer(_p2);
        TestGame.Call("PlayerInfoManager/ViewedPlayer/Clan.View");
        string meets = S("Clan.PlayerMeetsMinimumRating");
        TestGame.Call("Clan.Apply");
        TestGame.Frames(1);
        bool asked = clan.History.GetMessage(TestGame.Player.Id, ClanHistory_Base.HistoryEntryType.History_JoinRequest, 0) != null;
        Assert.Equal(meetsJoinsAsks, meets + "|" + S("Clan.PlayerClan") + "|" + asked);
        TestGame.Call("Clan.Leave");
        TestGame.Frames(1);
        // Every row ends with p2 alone, at 1/50.
        Assert.Equal("False|1/50", S("Clan.PlayerClan") + "|" + L("Clan.ClanMemberCount"));
    }

    /// <summary>
    /// Values round to hundreds, with 1249 going to 1200 and 1250 to 1300. Negatives such as -180
    /// stay at 0, and Decrease then removes 100 without going below 0.
    /// </summary>
    [Theory]
    [InlineData(1249f, 1200f)]
    [InlineData(1250f, 1300f)]
    [InlineData(-30f, 0f)]
    [InlineData(-180f, 0f)]
    public void PendingRequiredRatingIsRoundedToHundredsAndNeverBelowZero(float value, float kept)
    {
        Singleton<ClanView>.Instance.ViewClan(Boot(true));
        string name;
        UIMappings.Resolve("Clan.ClanRatingRequirement", out name).SetValue(name, value);
        Assert.Equal(kept, TestGame.Value("Clan.ClanRatingRequirement"));
        TestGame.Call("Clan.DecreaseRequiredRating");
        Assert.Equal(Math.Max(0f, kept - 100f), TestGame.Value("Clan.ClanRatingRequirement"));
    }
}
