/// <summary>
/// A place players and clans can say they are from (data/Locations.json).
/// </summary>
public class PlayerLocation
{
    private readonly int _nameId;

    public PlayerLocation(string id, string nameKey)
    {
        Id = id;
        _nameId = StringUID.GenerateUID(nameKey);
    }

    public string Id { get; private set; }

    /// <summary>
    /// The location's name from the UI strings.
    /// </summary>
    public string DisplayName
    {
        get { return GUIString.GetString(_nameId); }
    }
}
