/// <summary>
/// A place players and clans can say they are from (data/Locations.json).
/// </summary>
public class PlayerLocation
{
    private readonly int _nameId;
    private string _id;

    public PlayerLocation(string id, string nameKey)
    {
        _id = id;
        _nameId = StringUID.GenerateUID(nameKey);
    }

    public string Id
    {
        get { return _id; }
    }

    /// <summary>
    /// The location's name from the UI strings.
    /// </summary>
    public string DisplayName
    {
        get { return GUIString.GetString(_nameId); }
    }
}
