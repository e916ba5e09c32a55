using System;
using PlayerIOClient;

/// <summary>
/// Sets one of the clan's stored properties (required rating, open, invite only, location, ...).
/// </summary>
public class ClanActionRequest_SetProperty : ClanActionRequest_Base
{
    private readonly Action<DatabaseObject> _set;

    public ClanActionRequest_SetProperty(Clan clan, Action<DatabaseObject> set) : base(clan)
    {
        _set = set;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        _set(clanData);
        return true;
    }
}
