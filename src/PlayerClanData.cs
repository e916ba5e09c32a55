using PlayerIOClient;

/// <summary>
/// The clan part of a player's saved data: the id of the clan the client last knew the player to
/// be in (empty for none). ClanStatusChecker compares it with the player's clan to spot a change.
/// </summary>
public class PlayerClanData
{
    private string _lastClanId;

    public PlayerClanData()
    {
        _lastClanId = string.Empty;
    }

    public string LastClanId
    {
        get { return _lastClanId; }
        set { _lastClanId = value; }
    }

    public void Load(DatabaseObject data)
    {
        LastClanId = data.GetString("LastClanId", string.Empty);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("LastClanId", LastClanId == null ? string.Empty : LastClanId);
    }
}
