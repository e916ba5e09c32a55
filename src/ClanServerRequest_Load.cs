/// <summary>
/// Loads a clan by id; fails when the server has no such clan (or it was disbanded).
/// </summary>
public class ClanServerRequest_Load : ClanServerRequest_Base
{
    private Clan _clan;

    public ClanServerRequest_Load(string clanId)
    {
        _clan = Clan.GetClan(clanId);
    }

    public Clan Clan
    {
        get { return _clan; }
    }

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
