using PlayerIOClient;

/// <summary>
/// The clan part of a player's saved data: the id of the clan the client last knew the player to
/// be in (empty for none). ClanStatusChecker compares it with the player's clan to spot a change.
/// </summary>
public class PlayerClanData
{
    public PlayerClanData()
    {
        LastClanId = string.Empty;
    }

    public string LastClanId { get; set; }

    public void Load(DatabaseObject data)
    {
        LastClanId = data.GetString("LastClanId", string.Empty);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("LastClanId", LastClanId ?? string.Empty);
    }
}
