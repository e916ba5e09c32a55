/// <summary>
/// A computer opponent as the player info screens show it (data/LocalAI.json).
/// </summary>
public class LocalAIDefinition
{
    private readonly int _nameId;
    private string _id;
    private int _displayRating;
    private int _playerLevel;

    public LocalAIDefinition(string id, string nameKey, int displayRating, int playerLevel)
    {
        _id = id;
        _nameId = StringUID.GenerateUID(nameKey);
        _displayRating = displayRating;
        _playerLevel = playerLevel;
    }

    public string Id
    {
        get { return _id; }
    }

    /// <summary>
    /// The opponent's name from the UI strings.
    /// </summary>
    public string DisplayName
    {
        get { return GUIString.GetString(_nameId); }
    }

    public int DisplayRating
    {
        get { return _displayRating; }
    }

    public int PlayerLevel
    {
        get { return _playerLevel; }
    }
}
