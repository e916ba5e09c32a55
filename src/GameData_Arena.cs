using System.Collections.Generic;

/// <summary>
/// The arenas table (data/Arenas.json), in table order, which is ascending arena level.
/// </summary>
public class GameData_Arena : GameData<GameData_Arena>
{
    private List<ArenaDefinition> _arenas = new List<ArenaDefinition>();

    public override string TableId()
    {
        return "Arenas";
    }

    public override void Clear()
    {
        _arenas.Clear();
    }

    public override void LoadEntry()
    {
        ArenaDefinition definition = new ArenaDefinition();
        definition.Id = GetString("Id");
        // Levels default to the table position, counted from 1.
        definition.ArenaLevel = GetInt("ArenaLevel", _arenas.Count + 1);
        definition.Available = GetBool("Available", true);
        definition.RatingRequired = GetInt("RatingRequired", 0);
        definition.NameId = StringUID.GenerateUID(GetString("Name", definition.Id));
        _arenas.Add(definition);
    }

    public int NumArenas
    {
        get { return _arenas.Count; }
    }

    public ArenaDefinition GetArenaByIndex(int index)
    {
        return _arenas[index];
    }

    /// <summary>
    /// The arena of the given level, or null when there is none.
    /// </summary>
    public ArenaDefinition GetArenaByLevel(int level)
    {
        foreach (ArenaDefinition arena in _arenas)
        {
            if (arena.ArenaLevel == level)
            {
                return arena;
            }
        }
        return null;
    }
}
