/*
 * Loads promotional season rows from the server table, one row per LoadEntry call, and keeps only
 * rows whose Id is listed in AllowedSeasons. Each accepted row becomes a PromotionalSeason with
 * parsed start and end times and is added to a list. While loading, it records a season that is
 * active at server time and, when none is active, chooses a next season by comparing start and end
 * times against now. Clear resets both recorded seasons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

//This is used to Store different timed promotional content on the server. Mainly created for holidays.
public class GameData_PromotionalSeasons : GameData<GameData_PromotionalSeasons>
{
    public static string[] AllowedSeasons = {"None","Christmas", "ChineseNewYear", "Easter", "Halloween"};    
    PromotionalSeason _activeSeason;
    PromotionalSeason _nextSeason;

    List<PromotionalSeason> _season = new List<PromotionalSeason>();
    public PromotionalSeason CurrentSeason
    {
        get
        {
            return _activeSeason;
        }
    }
    public PromotionalSeason NextSeason
    {
        get
        {
            return _nextSeason;
        }
    }
    public override string TableId()
    {
        return "PromotionalSeasons";
    }
    /// <summary>
    /// Reads the named column and parses it with invariant culture; on failure it logs a warning
    /// and returns DateTime.MinValue, a time no server time precedes.
    /// </summary>
    DateTime GetTime(string Id)
    {
        DateTime Time = DateTime.MinValue;
        string TimeString = GetString(Id);
        try
        {
            Time = DateTime.Parse(TimeString, CultureInfo.InvariantCulture);
        }
        catch
        {
            Debug.LogWarning("Failed to parse season date Id in entry" + GetString("Id"));
        }
        return Time;
    }

    public override void Clear()
    {
        base.Clear();
        _activeSeason = null;
        _nextSeason = null;
    }
    public override void LoadEntry()
    {
        string Season = GetString("Id");
        // Ids outside AllowedSeasons are logged and dropped; "None" is accepted like any other
        // listed name.
        if (Array.IndexOf(AllowedSeasons, Season) != -1)
        {
            PromotionalSeason newSeason = new PromotionalSeason(Season, GetTime("StartDate"), GetTime("EndDate"));
            // An active row clears any next season, and once a season is active, later inactive
            // rows leave both recorded seasons unchanged.
            if (newSeason.IsActive())
            {
                _activeSeason = newSeason;
                _nextSeason = null;
            }
            else if(_activeSeason == null)
            {
                DateTime now = ServerAPI_Time.Now;
                if (_nextSeason != null)
                {
                    // A stored next season that has already ended is replaced by a row that starts
                    // in the future or ends before it.
                    if (_nextSeason.EndTime < now)
                    {
                        if (newSeason.StartTime > now || newSeason.EndTime <_nextSeason.EndTime)
                        {
                            _nextSeason = newSeason;
                        }
                    }
                    else if (newSeason.StartTime > now && newSeason.StartTime < _nextSeason.StartTime)
                    {
                        _nextSeason = newSeason;
                    }
                }
                else if (newSeason.StartTime > now)
                {
                    // With no candidate yet, a row qualifies only if it starts after now: one
                    // starting tomorrow is taken, one that started yesterday is not.
                    _nextSeason = newSeason;
                }
            }
            _season.Add(newSeason);
        }
        else
        {
            Debug.LogWarning("Ignoring invalid season Id" + Season);
        }
    }

    public class PromotionalSeason
    {
        public readonly string Id;
        public readonly DateTime StartTime;
        public readonly DateTime EndTime;

        public PromotionalSeason(string id, DateTime startTime, DateTime endTime)
        {
            Id = id;
            StartTime = startTime;
            EndTime = endTime;
        }

        public bool IsActive()
        {
            // Both bounds are exclusive, and Now is read twice, so the two checks may see slightly
            // different times.
            return ServerAPI_Time.Now > StartTime && ServerAPI_Time.Now < EndTime;
        }
    }
}
