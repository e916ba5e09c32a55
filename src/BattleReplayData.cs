using System;
using System.Collections.Generic;
using System.IO;
using PlayerIOClient;

/// <summary>
/// A recorded battle: its two players, whether it was ranked, its arena, when it started and the
/// battle commands with their times from the start. Save stores it on the server (table
/// BattleReplays, keyed by its id) and adds its id to the replay lists of its human players
/// (PlayerBattleHistory) and of its arena (ReplayViewer).
/// </summary>
public class BattleReplayData
{
    public const string ReplayTable = "BattleReplays";
    public const string PlayerHistoryTable = "PlayerBattleHistory";
    public const string ArenaReplaysTable = "ArenaReplays";
    /// <summary>
    /// The field of a replay list object holding the replay ids.
    /// </summary>
    public const string ListField = "Replays";

    private string _id;
    private bool _ranked;
    private int _arena;
    private DateTime _startTime;
    private BattleReplayPlayerData _homePlayer;
    private BattleReplayPlayerData _awayPlayer;
    private int _numCommands;
    private MemoryStream _commands = new MemoryStream();

    public BattleReplayData(string id, bool ranked, int arena, DateTime startTime, BattleReplayPlayerData homePlayer, BattleReplayPlayerData awayPlayer)
    {
        _id = id;
        _ranked = ranked;
        _arena = arena;
        _startTime = startTime;
        _homePlayer = homePlayer;
        _awayPlayer = awayPlayer;
    }

    /// <summary>
    /// A replay as stored by Save.
    /// </summary>
    public BattleReplayData(DatabaseObject data)
    {
        _id = data.GetString("Id", string.Empty);
        _ranked = data.GetBool("Ranked", false);
        _arena = data.GetInt("Arena", 0);
        _startTime = data.GetDateTime("StartTime", DateTime.MinValue);
        _homePlayer = new BattleReplayPlayerData(data.GetObject("HomePlayer"));
        _awayPlayer = new BattleReplayPlayerData(data.GetObject("AwayPlayer"));
        _numCommands = data.GetInt("NumCommands", 0);
        byte[] commands = Convert.FromBase64String(data.GetString("Commands", string.Empty));
        _commands.Write(commands, 0, commands.Length);
    }

    public string Id
    {
        get { return _id; }
    }

    public bool Ranked
    {
        get { return _ranked; }
    }

    public DateTime StartTime
    {
        get { return _startTime; }
    }

    public BattleReplayPlayerData HomePlayer
    {
        get { return _homePlayer; }
    }

    public BattleReplayPlayerData AwayPlayer
    {
        get { return _awayPlayer; }
    }

    /// <summary>
    /// Whole seconds since the battle started.
    /// </summary>
    public long TimeSinceMatch
    {
        get { return (long)(TimeManager.Now - _startTime).TotalSeconds; }
    }

    /// <summary>
    /// Records a command of the battle; its time is kept relative to the battle's start.
    /// </summary>
    public void AddCommand(CommandBase command)
    {
        BinaryWriter writer = new BinaryWriter(_commands);
        command.Write(writer, _startTime);
        writer.Flush();
        _numCommands++;
    }

    /// <summary>
    /// New instances of the recorded commands, timed from a replay started at startTime.
    /// </summary>
    public List<CommandBase> CreateCommands(DateTime startTime)
    {
        List<CommandBase> commands = new List<CommandBase>();
        BinaryReader reader = new BinaryReader(new MemoryStream(_commands.ToArray()));
        for (int i = 0; i < _numCommands; i++)
        {
            commands.Add(CommandBase.Read(reader, startTime));
        }
        return commands;
    }

    /// <summary>
    /// Stores the replay and lists it in its human players' histories and its arena's replays.
    /// </summary>
    public void Save()
    {
        DatabaseObject data = new DatabaseObject();
        data.Set("Id", _id);
        data.Set("Ranked", _ranked);
        data.Set("Arena", _arena);
        data.Set("StartTime", _startTime);
        DatabaseObject homePlayer = new DatabaseObject();
        _homePlayer.Save(homePlayer);
        data.Set("HomePlayer", homePlayer);
        DatabaseObject awayPlayer = new DatabaseObject();
        _awayPlayer.Save(awayPlayer);
        data.Set("AwayPlayer", awayPlayer);
        data.Set("NumCommands", _numCommands);
        data.Set("Commands", Convert.ToBase64String(_commands.ToArray()));

        // Saved again under its id, the replay replaces the one stored, even a copy loaded before.
        StorageCache entry = StorageCacheTable.GetTable(ReplayTable).GetEntry(_id, data);
        entry.DatabaseObject = data;
        ServerAPI_Storage.CommitChanges(entry);

        if (!_homePlayer.IsAI)
        {
            AddToList(PlayerHistoryTable, _homePlayer.PlayerId);
        }
        if (!_awayPlayer.IsAI)
        {
            AddToList(PlayerHistoryTable, _awayPlayer.PlayerId);
        }
        AddToList(ArenaReplaysTable, _arena.ToString());
    }

    /// <summary>
    /// Adds the replay's id to a replay list object (once). The list must have answered by the time
    /// CreateOrLoadData returns, as the local server does; a list that failed to load is left as it
    /// was, with a warning.
    /// </summary>
    private void AddToList(string table, string key)
    {
        StorageCache list = ServerAPI_Storage.CreateOrLoadData(table, key);
        if (list.State != ServerAPI_Storage.State.Loaded)
        {
            UnityEngine.Debug.LogWarning("BattleReplayData.Save: replay " + _id + " not added to " + table + "/" + key);
            return;
        }

        DatabaseArray ids = list.DatabaseObject.GetArray(ListField);
        if (ids == null)
        {
            ids = new DatabaseArray();
        }
        for (int i = 0; i < ids.Count; i++)
        {
            if (ids.GetString(i) == _id)
            {
                return;
            }
        }
        ids.Add(_id);
        list.DatabaseObject.Set(ListField, ids);
        ServerAPI_Storage.CommitChanges(list);
    }
}
