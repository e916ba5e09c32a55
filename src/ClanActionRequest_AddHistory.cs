using PlayerIOClient;

/// <summary>
/// Posts an entry to the clan's history (a friendly battle request, a shared replay, a join
/// request).
/// </summary>
public class ClanActionRequest_AddHistory : ClanActionRequest_Base
{
    private readonly ClanHistory_Base _entry;

    public ClanActionRequest_AddHistory(Clan clan, ClanHistory_Base entry) : base(clan)
    {
        _entry = entry;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        ClanHistory.AddEntry(clanData, _entry);
        return true;
    }
}
