using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// Loads the replays listed under one key of a replay list table (a player's history, an arena's
/// replays): first the list of replay ids, then each replay. Update advances the loads.
/// </summary>
public class BattleReplayLoader
{
    private StorageCache _listLoad;
    private List<StorageCache> _replayLoads;
    private List<BattleReplayData> _replays = new List<BattleReplayData>();

    public BattleReplayLoader(string listTable, string key)
    {
        _listLoad = ServerAPI_Storage.LoadData(listTable, key);
    }

    /// <summary>
    /// The loaded replays, newest first; empty until loaded. A list or replay that failed to load
    /// is left out.
    /// </summary>
    public List<BattleReplayData> Replays
    {
        get { return _replays; }
    }

    /// <summary>
    /// Returns true on the call that finishes the load.
    /// </summary>
    public bool Update()
    {
        if (_listLoad != null)
        {
            if (_listLoad.State == ServerAPI_Storage.State.Error)
            {
                _listLoad = null;
                return true;
            }
            if (_listLoad.State != ServerAPI_Storage.State.Loaded)
            {
                return false;
            }

            _replayLoads = new List<StorageCache>();
            DatabaseArray ids = _listLoad.DatabaseObject == null ? null : _listLoad.DatabaseObject.GetArray(BattleReplayData.ListField);
            for (int i = 0; ids != null && i < ids.Count; i++)
            {
                _replayLoads.Add(ServerAPI_Storage.LoadData(BattleReplayData.ReplayTable, ids.GetString(i)));
            }
            _listLoad = null;
        }

        if (_replayLoads != null)
        {
            foreach (StorageCache load in _replayLoads)
            {
                if (load.State != ServerAPI_Storage.State.Loaded && load.State != ServerAPI_Storage.State.Error)
                {
                    return false;
                }
            }

            foreach (StorageCache load in _replayLoads)
            {
                if (load.State == ServerAPI_Storage.State.Loaded && load.DatabaseObject != null)
                {
                    _replays.Add(new BattleReplayData(load.DatabaseObject));
                }
            }
            _replays.Sort(CompareNewestFirst);
            _replayLoads = null;
            return true;
        }
        return false;
    }

    private static int CompareNewestFirst(BattleReplayData a, BattleReplayData b)
    {
        return b.StartTime.CompareTo(a.StartTime);
    }
}
