/// <summary>
/// A computer opponent as the player info screens show it (data/LocalAI.json).
/// </summary>
public class LocalAIDefinition
{
    private readonly int _nameId;

    public LocalAIDefinition(string id, string nameKey, int displayRating, int playerLevel)
    {
        Id = id;
        _nameId = StringUID.GenerateUID(nameKey);
        DisplayRating = displayRating;
        PlayerLevel = playerLevel;
    }

    public string Id { get; private set; }

    /// <summary>
    /// The opponent's name from the UI strings.
    /// </summary>
    public string DisplayName
    {
        get { return GUIString.GetString(_nameId); }
    }

    public int DisplayRating { get; private set; }

    public int PlayerLevel { get; private set; }
}
