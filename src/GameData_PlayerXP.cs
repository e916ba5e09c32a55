using System.Collections.Generic;

/// <summary>
/// The player levels table (data/PlayerXP.json): entry i holds the XP a player at level i + 1
/// needs to reach the next level. There are as many levels as entries; the last is the top level.
/// </summary>
public class GameData_PlayerXP : GameData<GameData_PlayerXP>
{
    private List<int> _maxXP = new List<int>();

    public override string TableId()
    {
        return "PlayerXP";
    }

    public override void Clear()
    {
        _maxXP.Clear();
    }

    public override void LoadEntry()
    {
        _maxXP.Add(GetInt("MaxXP", 0));
    }

    /// <summary>
    /// XP needed to leave the level at the given index (level - 1). An index outside the table
    /// reads the nearest end, and an empty table gives 0.
    /// </summary>
    public int GetMaxXP(int level)
    {
        if (_maxXP.Count == 0)
        {
            return 0;
        }
        if (level < 0)
        {
            level = 0;
        }
        if (level >= _maxXP.Count)
        {
            level = _maxXP.Count - 1;
        }
        return _maxXP[level];
    }

    public int GetNumLevels()
    {
        return _maxXP.Count;
    }
}
