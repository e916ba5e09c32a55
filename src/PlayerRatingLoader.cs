/*
 * Loads a player's rating records for the current and previous seasons from server storage and
 * exposes them once both loads finish. The constructor starts two loads: a range query on the
 * seasonal table for this player from the current season, and the player's base rating record.
 * Update must be called repeatedly; it stays in Loading until both loads settle, moves to Error if
 * either fails, and otherwise picks the current and previous season objects and sets Loaded.
 */
using UnityEngine;


public class PlayerRatingLoader
{
    public enum DataState { Loading, Loaded, Error }

    public DataState State;

    // === Construction ===

    private StorageCacheListResult _lastPlayedSeasonLoad;
    private StorageCache _firstSeasonObject;

    private StorageCache _currentSeasonObject;
    private StorageCache _previousSeasonObject;
    
    private string _playerId;

    private SeasonData _seasonData;

    public PlayerRatingLoader(string playerId, SeasonData seasonData)
    {
        _seasonData = seasonData;
        _playerId = playerId;
        State = DataState.Loading;



        // Update searches these results both for the entry to use as the current season and for
        // the previous season's entry.
        _lastPlayedSeasonLoad = ServerAPI_Storage.LoadRange("SeasonalPlayerRating", "PreviousSeasonRating",
            new object[] { _playerId }, _seasonData.CurrentSeason, 0, 2);
        _firstSeasonObject = ServerAPI_Storage.LoadData("PlayerRating", _playerId);

    }

    private bool FirstSeasonLoaded
    {
        get { return _firstSeasonObject.State == ServerAPI_Storage.State.Loaded; }
    }

    /// <summary>
    /// An entry whose Season (or defaultSeason when the field is absent) equals the current season
    /// is used as is. Otherwise a new entry, keyed by player id plus the season postfix, is built
    /// from the old entry's data. Its rating is capped at the reset value: 1800 with a reset value
    /// of 1500 becomes 1500, while 1200 stays 1200. A null entry leaves the current object
    /// unchanged.
    /// </summary>
    private void SetCurrentSeasonObject(StorageCache lastEntry, long defaultSeason)
    {
        if (lastEntry != null)
        {
            if (lastEntry.DatabaseObject.GetLong("Season", defaultSeason) == _seasonData.CurrentSeason)
            {
                // the last entry is for the current season, use it directly
                _currentSeasonObject = lastEntry;
            }
            else
            {
                // last entry has previous season key, create new storage for the current season
                var seasonalTable = StorageCacheTable.GetTable("SeasonalPlayerRating");
                _currentSeasonObject = seasonalTable.GetEntry(_playerId + _seasonData.GetSeasonPostFix(), lastEntry.DatabaseObject);
                int rating = _currentSeasonObject.DatabaseObject.GetInt("Rating", 0);
                if (rating > _seasonData.CurrentSeasonResetValue)
                {
                    rating = _seasonData.CurrentSeasonResetValue;
                    _currentSeasonObject.DatabaseObject.Set("Rating", rating);
                }
            }
        }
    }

    // === Update ===

    public void Update()
    {
        // Once Loaded or Error is reached, later calls return at once, so the selection runs only
        // one time.
        if (State != DataState.Loading)
            return;

        if (_lastPlayedSeasonLoad.State == ServerAPI_Storage.State.Error)
        {
            State = DataState.Error;
            return;
        }

        if (_firstSeasonObject.State == ServerAPI_Storage.State.Error)
        {
            State = DataState.Error;
            return;
        }

        if (_lastPlayedSeasonLoad.State == ServerAPI_Storage.State.Loaded && FirstSeasonLoaded)
        {
            // With no seasonal entries, the base record becomes the current season; a base record
            // without Season counts as season 0.
            if (_lastPlayedSeasonLoad.Results.Length == 0)
            {
                if (_firstSeasonObject.State == ServerAPI_Storage.State.Loaded)
                    SetCurrentSeasonObject(_firstSeasonObject, 0);
            }
            else
            {
                SetCurrentSeasonObject(_lastPlayedSeasonLoad.Results[0], -1);
            }

            // Season 0 has no previous season, and season 1 uses the base record. Later seasons
            // scan the loaded entries, so the previous object stays null when none matches and the
            // last match wins.
            if (_seasonData.CurrentSeason == 0)
            {
                // first season
                _previousSeasonObject = null;
            }
            else if (_seasonData.CurrentSeason == 1)
            {
                // previous = first
                _previousSeasonObject = _firstSeasonObject;
            }
            else
            {
                // find season
                for (int i = 0; i < _lastPlayedSeasonLoad.Results.Length; i++)
                {
                    if (_lastPlayedSeasonLoad.Results[i].DatabaseObject.GetLong("Season", -1) ==
                        _seasonData.PreviousSeason)
                    {
                        _previousSeasonObject = _lastPlayedSeasonLoad.Results[i];
                    }
                }
            }

            State = DataState.Loaded;
            
        }
    }

    public StorageCache CurrentSeasonObject
    {
        get { return _currentSeasonObject; }
    }

    public StorageCache PreviousSeasonObject
    {
        get { return _previousSeasonObject; }
    }

    public delegate void ObjectLoaded(StorageCache currentSeasonObject, StorageCache previousSeasonObject);
}
