using System.Collections.Generic;

/// <summary>
/// The taunts table (data/Taunts.json): one entry per taunt ("Text": the UI string key), in the
/// order taunt commands index them, and an entry with the rate limit: at most MaxTaunts taunts
/// within MaxTauntTime seconds.
/// </summary>
public class GameData_Taunts : GameData<GameData_Taunts>
{
    private List<BattleTaunt> _taunts = new List<BattleTaunt>();
    private int _maxTaunts;
    private double _maxTauntTime;

    public override string TableId()
    {
        return "Taunts";
    }

    public override void Clear()
    {
        _taunts.Clear();
        _maxTaunts = 0;
        _maxTauntTime = 0;
    }

    public override void LoadEntry()
    {
        if (HasValue("MaxTaunts"))
        {
            _maxTaunts = GetInt("MaxTaunts", 0);
            _maxTauntTime = GetFloat("MaxTauntTime", 0);
        }
        if (HasValue("Text"))
        {
            _taunts.Add(new BattleTaunt(_taunts.Count, GetString("Text")));
        }
    }

    public int MaxTaunts
    {
        get { return _maxTaunts; }
    }

    public double MaxTauntTime
    {
        get { return _maxTauntTime; }
    }

    public int GetNumTaunts()
    {
        return _taunts.Count;
    }

    public BattleTaunt GetTaunt(int index)
    {
        return _taunts[index];
    }
}
