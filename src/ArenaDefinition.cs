/// <summary>
/// One arena (data/Arenas.json). Arena levels count from 1, as PlayerRating.Arena does; a player
/// reaches an arena at RatingRequired. An arena that is not Available yet is listed as coming but
/// not offered on the arenas screen.
/// </summary>
public class ArenaDefinition
{
    public string Id { get; set; }

    public int ArenaLevel { get; set; }

    public bool Available { get; set; }

    public int RatingRequired { get; set; }

    /// <summary>
    /// Key of the arena's name in the UI string table.
    /// </summary>
    public int NameId { get; set; }
}
