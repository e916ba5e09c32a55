using PlayerIOClient;

/// <summary>
/// Sets one of the clan's stored properties (required rating, open, invite only, location, ...) to
/// a number, a flag or a text.
/// </summary>
public class ClanActionRequest_SetProperty : ClanActionRequest_Base
{
    private readonly string _key;
    private readonly object _value;

    public ClanActionRequest_SetProperty(Clan clan, string key, object value) : base(clan)
    {
        _key = key;
        _value = value;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        if (_value is int)
        {
            clanData.Set(_key, (int)_value);
        }
        else if (_value is bool)
        {
            clanData.Set(_key, (bool)_value);
        }
        else
        {
            clanData.Set(_key, (string)_value);
        }
        return true;
    }
}
