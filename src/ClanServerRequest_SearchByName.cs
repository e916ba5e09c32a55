using System;

/// <summary>
/// Finds clans whose name contains the text, ignoring case.
/// </summary>
public class ClanServerRequest_SearchByName : ClanServerRequest_Search
{
    private readonly string _clanName;

    public ClanServerRequest_SearchByName(string clanName, int maxNumResults) : base(maxNumResults)
    {
        _clanName = clanName == null ? string.Empty : clanName;
    }

    protected override bool Matches(Clan clan)
    {
        return clan.Information.Name.IndexOf(_clanName, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
