using System;
using System.Collections.Generic;
using PlayerIOClient;

public class ClanPermissions
{
    public ClanPermissions()
    {
    }

    /// <summary>
    /// Lower ranks are higher in the hierarchy, so "&lt;= Elder" lets in Elder and everyone above.
    /// </summary>
    public static bool CanModifyMembers()
    {
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo != null && Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank <= ClanMember_Parser.ClanMemberTypes.Elder)
        {
            return true;
        }

        return false;
    }

    public static bool CanModifyProperties()
    {
        // Requires CoLeader or above; players without member info get false.
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo != null && Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank <= ClanMember_Parser.ClanMemberTypes.CoLeader)
        {
            return true;
        }

        return false;
    }

    public static bool IsLeader()
    {
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo != null && Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank == ClanMember_Parser.ClanMemberTypes.Leader)
        {
            return true;
        }

        return false;
    }

    public static bool CanModifyRanks(Player playerToModify)
    {
        // Both clan references being equal and non-null means the same clan; the acting member
        // must be Elder or above and strictly outrank the target, so equal ranks cannot change
        // each other.
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.Clan == playerToModify.Clan &&
            Singleton<PlayerManager>.Instance.DefaultPlayer.Clan != null &&
            Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo != null && playerToModify.ClanMemberInfo != null &&
            Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank <= ClanMember_Parser.ClanMemberTypes.Elder &&
            Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank < playerToModify.ClanMemberInfo.MemberRank)
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// Polls the player's ClanMembers record, at most once per interval, while membership is unknown or
/// out of date.
/// </summary>
public class ClanStatusChecker
{
    private DateTime _requestTime;
    private float _secondsBetweenRequests;

    private StorageCache _membershipInfo;
    
    public ClanStatusChecker()
    {
        _secondsBetweenRequests = 60f;
        // Zero ticks marks "never requested", so the first Update sends a request at once.
        _requestTime = new DateTime(0);
    }

    public void Update()
    {
        if(RequiresUpdate)
        {
            DateTime currentTime = ServerAPI_Time.Now;

            // Example: a request at 12:00:00 allows the next one from 12:01:00 with the 60 second
            // interval.
            bool refreshTimeHasElapsed = _requestTime.Ticks == 0 || (currentTime - _requestTime).TotalSeconds >= _secondsBetweenRequests;

            // A finished load is used before a new request can replace it; an error drops the
            // result and waits for the next interval.
            if(_membershipInfo != null)
            {
                if(_membershipInfo.State == ServerAPI_Storage.State.Loaded)
                {
                    // A missing record counts as no clan, that is, an empty id.
                    ClanMemberLoaded(_membershipInfo.DatabaseObject == null ? string.Empty : _membershipInfo.DatabaseObject.GetString("Clan", string.Empty));
                    _membershipInfo = null;
                }
                else if (_membershipInfo.State == ServerAPI_Storage.State.Error)
                {
                    _membershipInfo = null;
                }
            }
            
            // A new request overwrites any load still in progress.
            if( refreshTimeHasElapsed)
            {
                if( Singleton<PlayerManager>.Instance.DefaultPlayer != null)
                {
                    _membershipInfo = ServerAPI_Storage.LoadData("ClanMembers", Singleton<PlayerManager>.Instance.DefaultPlayer.Id);
                    _requestTime = currentTime;
                }
            }
        }
    }

    public void Reset()
    {
        _membershipInfo = null;
        // Setting the time to now instead of zero puts off the next request by a full interval.
        _requestTime = ServerAPI_Time.Now;
    }

    private bool RequiresUpdate
    {
        get
        {
            // if we are not in a clan, we need updates.
            if (Singleton<PlayerManager>.Instance.DefaultPlayer == null || Singleton<PlayerManager>.Instance.DefaultPlayer.Clan == null)
            {
                return true;
            }

            // A clan id that differs from the stored id means a change has not been handled yet.
            if (Singleton<PlayerManager>.Instance.DefaultPlayer.Clan.Information.Id != Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerClanData.LastClanId)
            {
                return true;
            }

            return false;
        }
    }

    private void ClanMemberLoaded(string clanId)
    {
        string currentClan = Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerClanData.LastClanId;

        // A switch straight from one clan to another fires neither event, though the stored id is
        // still updated.
        if (currentClan != clanId)
        {
            if (string.IsNullOrEmpty(clanId) && !string.IsNullOrEmpty(currentClan))
            {
                Singleton<PlayerClanState>.Instance.ClanLeft();
            }
            else if (!string.IsNullOrEmpty(clanId) && string.IsNullOrEmpty(currentClan))
            {
                Singleton<PlayerClanState>.Instance.JoinClan(clanId);
            }

            Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerClanData.LastClanId = clanId;
        }
    }

    private void Refresh()
    {        
        // Get a fresh copy from the server
        string Id = Singleton<PlayerManager>.Instance.DefaultPlayer.Id;
        _membershipInfo = ServerAPI_Storage.CreateOrLoadData("ClanMembers", Id);
    }
}

/// <summary>
/// One clan as the server stores it: the "Clans" table, keyed by clan id, holds its properties,
/// its members and its history, and the "ClanMembers" table, keyed by player id, says which clan
/// each player is in. There is one shared instance per clan id (GetClan), so two players in the
/// same clan hold the same object. Changes go to the stored object at once; what the client
/// shows of the members (ranks, count, leader) and which players it puts in the clan follow at
/// the next UpdateClans, the way a server's answer would arrive.
/// </summary>
public class Clan
{
    public const string TableName = "Clans";
    public const string MembershipTableName = "ClanMembers";

    /// <summary>
    /// The local player's presence and rating in the member list are written at most this often.
    /// </summary>
    private const double _presenceIntervalSeconds = 60.0;

    private class PendingMembership
    {
        public StorageCache Record;
        public string ClanId;
    }

    private class PendingPlayerClan
    {
        public string PlayerId;
        public Clan Clan;
    }

    private static Dictionary<string, Clan> _clans = new Dictionary<string, Clan>();
    private static List<ClanServerRequest_Base> _serverRequests = new List<ClanServerRequest_Base>();
    private static List<PendingMembership> _membershipWrites = new List<PendingMembership>();
    private static List<PendingPlayerClan> _playerClanChanges = new List<PendingPlayerClan>();
    private static Clan _onlineClan;

    private readonly string _id;
    private StorageCache _cache;
    private bool _parsed;
    private bool _changed;
    private DateTime _lastPresenceUpdate = new DateTime(0);
    private List<ClanActionRequest_Base> _pendingActions = new List<ClanActionRequest_Base>();
    private ClanInformation _information;
    private ClanMembers _members;
    private ClanRating _rating;
    private ClanHistory _history;
    private ClanRoom _room;
    private ClanManagement _management;

    private Clan(string id, StorageCache cache)
    {
        _id = id;
        _cache = cache;
        _information = new ClanInformation(this);
        _members = new ClanMembers(this);
        _rating = new ClanRating(this);
        _history = new ClanHistory(this);
        _room = new ClanRoom(this);
        _management = new ClanManagement(this);
    }

    public ClanInformation Information
    {
        get { return _information; }
    }

    public ClanMembers Members
    {
        get { return _members; }
    }

    public ClanRating Rating
    {
        get { return _rating; }
    }

    public ClanHistory History
    {
        get { return _history; }
    }

    public ClanRoom Room
    {
        get { return _room; }
    }

    public ClanManagement Management
    {
        get { return _management; }
    }

    public ClanCustomisation Customisation
    {
        get
        {
            EnsureParsed();
            return _customisation;
        }
    }

    private ClanCustomisation _customisation;

    /// <summary>
    /// The clan with this id, loading it from the server the first time; null for an empty id.
    /// </summary>
    public static Clan GetClan(string clanId)
    {
        if (string.IsNullOrEmpty(clanId))
        {
            return null;
        }

        Clan clan;
        if (!_clans.TryGetValue(clanId, out clan))
        {
            clan = new Clan(clanId, ServerAPI_Storage.LoadData(TableName, clanId));
            _clans.Add(clanId, clan);
        }
        return clan;
    }

    /// <summary>
    /// Per frame: takes in the changes made since the last call, moves the server requests on,
    /// writes membership records, puts players in or out of their clans, and keeps the local
    /// player's presence in the clan up to date.
    /// </summary>
    public static void UpdateClans()
    {
        foreach (Clan clan in new List<Clan>(_clans.Values))
        {
            clan.Update();
        }

        for (int i = 0; i < _serverRequests.Count; ++i)
        {
            if (_serverRequests[i].Update())
            {
                _serverRequests.RemoveAt(i);
                i--;
            }
        }

        FlushMembershipWrites();

        List<PendingPlayerClan> changes = new List<PendingPlayerClan>(_playerClanChanges);
        _playerClanChanges.Clear();
        foreach (PendingPlayerClan change in changes)
        {
            SetClanOf(FindPlayer(change.PlayerId), change.Clan);
        }

        CheckDefaultPlayerMembership();
    }

    internal string Id
    {
        get { return _id; }
    }

    internal StorageCache Cache
    {
        get { return _cache; }
    }

    /// <summary>
    /// The stored clan object once loaded; null while loading, after an error or when the server
    /// has no such clan.
    /// </summary>
    internal DatabaseObject Data
    {
        get
        {
            if (_cache != null && _cache.State == ServerAPI_Storage.State.Loaded)
            {
                return _cache.DatabaseObject;
            }
            return null;
        }
    }

    /// <summary>
    /// Loaded, stored on the server and not disbanded.
    /// </summary>
    internal bool Exists
    {
        get
        {
            DatabaseObject data = Data;
            return data != null && !data.GetBool("Disbanded", false);
        }
    }

    /// <summary>
    /// The load has ended without a usable clan object.
    /// </summary>
    internal bool LoadFailed
    {
        get
        {
            return _cache == null || _cache.State == ServerAPI_Storage.State.Error ||
                (_cache.State == ServerAPI_Storage.State.Loaded && _cache.DatabaseObject == null);
        }
    }

    /// <summary>
    /// Fetches a fresh copy from the server; the members are read again once it has arrived.
    /// </summary>
    internal void Reload()
    {
        _cache = ServerAPI_Storage.LoadData(TableName, _id);
        _changed = true;
    }

    /// <summary>
    /// Reads the member list and customisation the first time they are asked for after loading.
    /// </summary>
    internal void EnsureParsed()
    {
        if (!_parsed && Data != null)
        {
            Parse();
        }
    }

    /// <summary>
    /// Called after a change was written: the member list is read again at the next UpdateClans.
    /// </summary>
    internal void MarkChanged()
    {
        _changed = true;
    }

    internal void AddPendingAction(ClanActionRequest_Base action)
    {
        if (!_pendingActions.Contains(action))
        {
            _pendingActions.Add(action);
        }
    }

    internal static void AddServerRequest(ClanServerRequest_Base request)
    {
        _serverRequests.Add(request);
    }

    /// <summary>
    /// Takes a clan object the client has just created on the server as the clan's data.
    /// </summary>
    internal static Clan Register(string clanId, StorageCache cache)
    {
        Clan clan;
        if (_clans.TryGetValue(clanId, out clan))
        {
            clan._cache = cache;
            clan._parsed = false;
            clan._changed = true;
        }
        else
        {
            clan = new Clan(clanId, cache);
            _clans.Add(clanId, clan);
        }
        return clan;
    }

    /// <summary>
    /// Writes the player's membership record ("ClanMembers" table, field "Clan"); an empty clan id
    /// means no clan. Writes for one player are made in the order asked.
    /// </summary>
    internal static void SetMembership(string playerId, string clanId)
    {
        PendingMembership write = new PendingMembership();
        write.Record = ServerAPI_Storage.CreateOrLoadData(MembershipTableName, playerId);
        write.ClanId = clanId == null ? string.Empty : clanId;
        _membershipWrites.Add(write);
        FlushMembershipWrites();
    }

    /// <summary>
    /// Puts the player's object in the clan (null: out of any clan) at the next UpdateClans.
    /// </summary>
    internal static void SetPlayerClan(string playerId, Clan clan)
    {
        PendingPlayerClan change = new PendingPlayerClan();
        change.PlayerId = playerId;
        change.Clan = clan;
        _playerClanChanges.Add(change);
    }

    /// <summary>
    /// The default player when the id is theirs, otherwise the cached player of that id.
    /// </summary>
    internal static Player FindPlayer(string playerId)
    {
        if (string.IsNullOrEmpty(playerId))
        {
            return null;
        }

        Player defaultPlayer = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (defaultPlayer != null && defaultPlayer.Id == playerId)
        {
            return defaultPlayer;
        }
        return PlayerCache.GetOrAddPlayer(playerId);
    }

    /// <summary>
    /// Puts the player in the clan (null: out of any), with their membership as ClanMemberInfo.
    /// </summary>
    internal static void SetClanOf(Player player, Clan clan)
    {
        if (player != null)
        {
            player.SetClan(clan);
            player.ClanMemberInfo = clan == null ? null : clan.Members.GetMember(player.Id);
        }
    }

    private static void FlushMembershipWrites()
    {
        while (_membershipWrites.Count > 0)
        {
            PendingMembership write = _membershipWrites[0];
            if (write.Record.State == ServerAPI_Storage.State.Loaded && write.Record.DatabaseObject != null)
            {
                write.Record.DatabaseObject.Set("Clan", write.ClanId);
                ServerAPI_Storage.CommitChanges(write.Record);
            }
            else if (write.Record.State != ServerAPI_Storage.State.Error)
            {
                return;
            }
            _membershipWrites.RemoveAt(0);
        }
    }

    /// <summary>
    /// Takes the local player out of a clan that no longer lists them (kicked, or disbanded). While
    /// they are in it, keeps them connected to its room and writes their presence and rating into
    /// the member list.
    /// </summary>
    private static void CheckDefaultPlayerMembership()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        Clan clan = player == null ? null : player.Clan;
        if (_onlineClan != null && _onlineClan != clan)
        {
            _onlineClan.Room.Disconnect();
            _onlineClan = null;
        }
        if (clan == null)
        {
            return;
        }

        if (clan.Data == null || clan._changed || clan._pendingActions.Count > 0)
        {
            return;
        }

        clan.EnsureParsed();
        ClanMember member = clan.Members.GetMember(player.Id);
        if (!clan.Exists || member == null)
        {
            SetClanOf(player, null);
            return;
        }
        if (player.ClanMemberInfo != member)
        {
            player.ClanMemberInfo = member;
        }

        clan.Room.Connect();
        _onlineClan = clan;

        DateTime now = TimeManager.Now;
        if (clan._lastPresenceUpdate.Ticks == 0 || (now - clan._lastPresenceUpdate).TotalSeconds >= _presenceIntervalSeconds)
        {
            DatabaseObject entry = ClanMember_Parser.FindEntry(clan.Data, player.Id);
            if (entry != null)
            {
                entry.Set(ClanMember_Parser.LastOnlineKey, now);
                if (player.PlayerRating != null)
                {
                    entry.Set(ClanMember_Parser.RatingKey, player.PlayerRating.RatingValue);
                }
                ServerAPI_Storage.CommitChanges(clan._cache);
            }
            clan._lastPresenceUpdate = now;
        }
    }

    private void Update()
    {
        if (Data == null)
        {
            // Actions wait for the load; a failed load fails them.
            if (LoadFailed && _pendingActions.Count > 0)
            {
                foreach (ClanActionRequest_Base action in new List<ClanActionRequest_Base>(_pendingActions))
                {
                    action.Execute();
                }
                _pendingActions.Clear();
            }
            return;
        }

        if (_pendingActions.Count > 0)
        {
            List<ClanActionRequest_Base> actions = new List<ClanActionRequest_Base>(_pendingActions);
            _pendingActions.Clear();
            foreach (ClanActionRequest_Base action in actions)
            {
                action.Execute();
            }
        }

        if (_changed || !_parsed)
        {
            Parse();
        }
    }

    private void Parse()
    {
        DatabaseObject data = Data;
        Members.Parse(data);
        _customisation = new ClanCustomisation();
        DatabaseObject customisation = data.GetObject("Customisation");
        if (customisation != null)
        {
            _customisation.Load(customisation);
        }
        _parsed = true;
        _changed = false;
    }
}
