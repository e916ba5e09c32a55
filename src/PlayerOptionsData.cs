using PlayerIOClient;

/// <summary>
/// The player's preferences kept with the profile.
/// </summary>
public class PlayerOptionsData
{
    private int _preferredCardFilter;

    /// <summary>
    /// A GUICardFilter.FilterType value: how the spare cards are sorted.
    /// </summary>
    public int PreferredCardFilter
    {
        get { return _preferredCardFilter; }
        set { _preferredCardFilter = value; }
    }

    public void Load(DatabaseObject data)
    {
        PreferredCardFilter = data.GetInt("PreferredCardFilter", 0);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("PreferredCardFilter", PreferredCardFilter);
    }
}
