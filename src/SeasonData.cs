using System;
using System.Collections.Generic;

/// <summary>
/// The rating seasons (data/Seasons.json): each has a number, the UTC date it starts and the value
/// ratings are capped at when it starts. The current season is the last one started by
/// TimeManager.Now (the first one before any has started).
/// </summary>
public class SeasonData : GameData<SeasonData>
{
    private class Season
    {
        public long Number;
        public DateTime Start;
        public int ResetValue;
    }

    private List<Season> _seasons = new List<Season>();

    public override string TableId()
    {
        return "Seasons";
    }

    public override void Clear()
    {
        _seasons.Clear();
    }

    public override void LoadEntry()
    {
        Season season = new Season();
        season.Number = GetLong("Season");
        season.Start = GetDateTime("Start");
        season.ResetValue = GetInt("ResetValue");
        _seasons.Add(season);
        _seasons.Sort(delegate (Season a, Season b) { return a.Start.CompareTo(b.Start); });
    }

    /// <summary>
    /// 0 when there are no seasons.
    /// </summary>
    public long CurrentSeason
    {
        get
        {
            int index = CurrentIndex();
            return index < 0 ? 0 : _seasons[index].Number;
        }
    }

    /// <summary>
    /// The season before the current one; one less than the current season when the data has
    /// none before it.
    /// </summary>
    public long PreviousSeason
    {
        get
        {
            int index = CurrentIndex();
            return index > 0 ? _seasons[index - 1].Number : CurrentSeason - 1;
        }
    }

    /// <summary>
    /// No cap (int.MaxValue) when there are no seasons.
    /// </summary>
    public int CurrentSeasonResetValue
    {
        get
        {
            int index = CurrentIndex();
            return index < 0 ? int.MaxValue : _seasons[index].ResetValue;
        }
    }

    /// <summary>
    /// The key suffix of the current season's rating entries, e.g. "_Season3".
    /// </summary>
    public string GetSeasonPostFix()
    {
        return "_Season" + CurrentSeason;
    }

    private int CurrentIndex()
    {
        if (_seasons.Count == 0)
        {
            return -1;
        }
        DateTime now = TimeManager.Now;
        int index = 0;
        for (int i = 0; i < _seasons.Count; i++)
        {
            if (_seasons[i].Start <= now)
            {
                index = i;
            }
        }
        return index;
    }
}
