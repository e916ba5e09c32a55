/// <summary>
/// Loads a clan by id; fails when the server has no such clan (or it was disbanded).
/// </summary>
public class ClanServerRequest_Load : ClanServerRequest_Base
{
    public ClanServerRequest_Load(string clanId)
    {
        Clan = Clan.GetClan(clanId);
    }

    public Clan Clan { get; private set; }

    protected override bool? Step()
    {
        if (Clan == null)
        {
            return false;
        }
        if (!HasAnswer(Clan))
        {
            return null;
        }
        return Clan.Information.Ready;
    }
}
