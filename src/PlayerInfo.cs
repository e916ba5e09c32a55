using PlayerIOClient;

/// <summary>
/// The player's name and level. A player on the default alias shows the localised default name
/// (UI string Player_DefaultName) until they choose one of their own.
/// </summary>
public class PlayerInfo
{
    private string _alias;
    private bool _useDefaultAlias;
    private int _level;
    private int _xp;
    private bool _appRatingAvailable;

    public PlayerInfo()
    {
        _alias = string.Empty;
        _useDefaultAlias = true;
        _level = 1;
        _xp = 0;
    }

    /// <summary>
    /// The name the player's profile holds; shown once UseDefaultAlias is off.
    /// </summary>
    public string Alias
    {
        get { return _alias; }
        set { _alias = value; }
    }

    public bool UseDefaultAlias
    {
        get { return _useDefaultAlias; }
        set { _useDefaultAlias = value; }
    }

    public string DisplayName
    {
        get { return UseDefaultAlias ? GUIString.GetString(GUIPlayerInfoManager._sPlayer_DefaultName) : Alias; }
    }

    public int Level
    {
        get { return _level; }
    }

    public int XP
    {
        get { return _xp; }
    }

    /// <summary>
    /// Set once the player may be asked to rate the app.
    /// </summary>
    public bool AppRatingAvailable
    {
        get { return _appRatingAvailable; }
        set { _appRatingAvailable = value; }
    }

    public void Load(DatabaseObject data)
    {
        Alias = data.GetString("Alias", string.Empty);
        UseDefaultAlias = data.GetBool("UseDefaultAlias", true);
        _level = data.GetInt("Level", 1);
        _xp = data.GetInt("XP", 0);
        AppRatingAvailable = data.GetBool("AppRatingAvailable", false);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("Alias", Alias == null ? string.Empty : Alias);
        data.Set("UseDefaultAlias", UseDefaultAlias);
        data.Set("Level", Level);
        data.Set("XP", XP);
        data.Set("AppRatingAvailable", AppRatingAvailable);
    }
}
