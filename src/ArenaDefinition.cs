/// <summary>
/// One arena (data/Arenas.json). Arena levels count from 1, as PlayerRating.Arena does; a player
/// reaches an arena at RatingRequired. An arena that is not Available yet is listed as coming but
/// not offered on the arenas screen.
/// </summary>
public class ArenaDefinition
{
    private string _id;
    private int _arenaLevel;
    private bool _available;
    private int _ratingRequired;
    private int _nameId;

    public string Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public int ArenaLevel
    {
        get { return _arenaLevel; }
        set { _arenaLevel = value; }
    }

    public bool Available
    {
        get { return _available; }
        set { _available = value; }
    }

    public int RatingRequired
    {
        get { return _ratingRequired; }
        set { _ratingRequired = value; }
    }

    /// <summary>
    /// Key of the arena's name in the UI string table.
    /// </summary>
    public int NameId
    {
        get { return _nameId; }
        set { _nameId = value; }
    }
}
