using PlayerIOClient;

/// <summary>
/// The player's name and level. A player on the default alias shows the localised default name
/// (UI string Player_DefaultName) until they choose one of their own.
/// </summary>
public class PlayerInfo
{
    public PlayerInfo()
    {
        Alias = string.Empty;
        UseDefaultAlias = true;
        Level = 1;
        XP = 0;
    }

    /// <summary>
    /// The name the player's profile holds; shown once UseDefaultAlias is off.
    /// </summary>
    public string Alias { get; set; }

    public bool UseDefaultAlias { get; set; }

    public string DisplayName
    {
        get { return UseDefaultAlias ? GUIString.GetString(GUIPlayerInfoManager._sPlayer_DefaultName) : Alias; }
    }

    public int Level { get; set; }

    public int XP { get; set; }

    /// <summary>
    /// Set once the player may be asked to rate the app.
    /// </summary>
    public bool AppRatingAvailable { get; set; }

    public void Load(DatabaseObject data)
    {
        Alias = data.GetString("Alias", string.Empty);
        UseDefaultAlias = data.GetBool("UseDefaultAlias", true);
        Level = data.GetInt("Level", 1);
        XP = data.GetInt("XP", 0);
        AppRatingAvailable = data.GetBool("AppRatingAvailable", false);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("Alias", Alias ?? string.Empty);
        data.Set("UseDefaultAlias", UseDefaultAlias);
        data.Set("Level", Level);
        data.Set("XP", XP);
        data.Set("AppRatingAvailable", AppRatingAvailable);
    }
}
