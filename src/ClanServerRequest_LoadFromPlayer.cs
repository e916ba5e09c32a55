using PlayerIOClient;

/// <summary>
/// Finds the clan a player is in from their membership record ("ClanMembers" table), loads it and
/// puts the player's object in it (or out of any clan). Clan is null when they are in none.
/// </summary>
public class ClanServerRequest_LoadFromPlayer : ClanServerRequest_Base
{
    private readonly string _playerId;
    private StorageCache _membership;
    private Clan _clan;
    private Clan _playerClan;

    public ClanServerRequest_LoadFromPlayer(string playerId)
    {
        _playerId = playerId;
    }

    public Clan Clan
    {
        get { return _playerClan; }
    }

    protected override bool? Step()
    {
        if (string.IsNullOrEmpty(_playerId))
        {
            return false;
        }

        if (_membership == null)
        {
            _membership = ServerAPI_Storage.LoadData(Clan.MembershipTableName, _playerId);
        }
        if (!HasAnswer(_membership))
        {
            return null;
        }
        if (_membership.State == ServerAPI_Storage.State.Error)
        {
            return false;
        }

        if (_clan == null)
        {
            DatabaseObject record = _membership.DatabaseObject;
            string clanId = record == null ? string.Empty : record.GetString("Clan", string.Empty);
            if (string.IsNullOrEmpty(clanId))
            {
                Clan.SetPlayerClan(_playerId, null);
                return true;
            }
            _clan = Clan.GetClan(clanId);
        }
        if (!HasAnswer(_clan))
        {
            return null;
        }

        _clan.EnsureParsed();
        _playerClan = (_clan.Information.Ready && _clan.Members.GetMember(_playerId) != null) ? _clan : null;
        Clan.SetPlayerClan(_playerId, Clan);
        return true;
    }
}
