/*
 * Step is called again and again until it returns a value other than null. It returns null while a
 * storage load has no answer, false on failure and true once the clan is stored. The first passes
 * load the clan directory, take its next number as the id and commit the raised counter, and then
 * start loading the clan record. Once _clanData is set, later passes skip that block, so each
 * request takes a number only once. The clan is written, registered and linked to its leader only
 * after the clan record has an answer.
 */
using PlayerIOClient;

/// <summary>
/// Creates a clan led by the given player, who must be in no clan: numbers it from the clan
/// directory ("clan1", "clan2", ...), stores it with the leader as its only member, writes the
/// leader's membership and puts the leader's player in it.
/// </summary>
public class ClanServerRequest_Create : ClanServerRequest_Base
{
    private readonly string _leader;
    private readonly string _clanName;
    private readonly string _clanDescription;
    private readonly ClanCustomisation _customisation;
    private readonly int _requiredRating;
    private readonly bool _open;
    private readonly bool _inviteOnly;
    private readonly string _locationId;

    private StorageCache _directory;
    private StorageCache _clanData;
    private string _clanId;
    private Clan _clan;

    public ClanServerRequest_Create(string leader, string clanName, string clanDescription, ClanCustomisation clanCustomisationData, int requiredRating, bool open, bool inviteOnly, string locationId)
    {
        _leader = leader;
        _clanName = clanName == null ? string.Empty : clanName;
        _clanDescription = clanDescription == null ? string.Empty : clanDescription;
        _customisation = clanCustomisationData == null ? new ClanCustomisation() : clanCustomisationData;
        // A negative required rating is stored as 0.
        _requiredRating = requiredRating < 0 ? 0 : requiredRating;
        _open = open;
        _inviteOnly = inviteOnly;
        _locationId = locationId == null ? string.Empty : locationId;
    }

    /// <summary>
    /// The new clan once the request has succeeded.
    /// </summary>
    public Clan Clan
    {
        get { return _clan; }
    }

    protected override bool? Step()
    {
        // A player already in a clan cannot found another.
        Player leader = Clan.FindPlayer(_leader);
        // This check runs on every pass. If the leader joins a clan while the request is waiting,
        // the request fails.
        if (leader == null || leader.Clan != null)
        {
            return false;
        }

        if (_clanData == null)
        {
            if (_directory == null)
            {
                _directory = ServerAPI_Storage.CreateOrLoadData(DirectoryTable, DirectoryKey);
            }
            if (!HasAnswer(_directory))
            {
                return null;
            }
            if (_directory.State == ServerAPI_Storage.State.Error)
            {
                return false;
            }

            DatabaseObject directory = _directory.DatabaseObject;
            // An empty directory starts at 1. The first clan becomes "clan1" and the counter is
            // stored as 2.
            int number = directory.GetInt(DirectoryNextIdKey, 1);
            _clanId = "clan" + number;
            DatabaseArray ids = directory.GetArray(DirectoryIdsKey);
            if (ids == null)
            {
                ids = new DatabaseArray();
            }
            ids.Add(_clanId);
            directory.Set(DirectoryIdsKey, ids);
            directory.Set(DirectoryNextIdKey, number + 1);
            // The raised counter and the id list are committed before the clan record loads. A
            // later error on that record therefore does not give the number back.
            ServerAPI_Storage.CommitChanges(_directory);

            _clanData = ServerAPI_Storage.CreateOrLoadData(Clan.TableName, _clanId);
        }

        if (!HasAnswer(_clanData))
        {
            return null;
        }
        if (_clanData.State == ServerAPI_Storage.State.Error)
        {
            return false;
        }

        // The leader's rating is used only when the leader's player data is loaded. Otherwise the
        // leader's member entry starts at 0.
        int rating = (leader != null && leader.State == Player.DataState.Loaded) ? leader.PlayerRating.RatingValue : 0;

        DatabaseObject data = _clanData.DatabaseObject;
        data.Set("Name", _clanName);
        data.Set("Description", _clanDescription);
        data.Set("RatingRequired", _requiredRating);
        data.Set("Open", _open);
        data.Set("InviteOnly", _inviteOnly);
        data.Set("LocationId", _locationId);
        DatabaseObject customisation = new DatabaseObject();
        _customisation.Save(customisation);
        data.Set("Customisation", customisation);
        DatabaseArray members = new DatabaseArray();
        // The member list is always new, so the leader is the only member even if the record
        // already held data.
        members.Add(ClanMember_Parser.CreateEntry(_leader, ClanMember.Rank.Leader, rating));
        data.Set(ClanMember_Parser.MembersKey, members);
        ServerAPI_Storage.CommitChanges(_clanData);

        // The clan is registered before the leader's membership and clan link are set, because
        // SetPlayerClan is given the registered Clan.
        _clan = Clan.Register(_clanId, _clanData);
        Clan.SetMembership(_leader, _clanId);
        Clan.SetPlayerClan(_leader, Clan);
        return true;
    }
}
