using System;

/// <summary>
/// One battle, played or watched: its simulation, the command stream that feeds it, and the world of
/// units. Player 0 is the home player and player 1 the away player; each player's units start on
/// the side with the player's index.
/// </summary>
public class BattleRoom
{
    public enum GameType
    {
        MultiplayerRanked,
        Multiplayer,
        Replay,
    }

    private string _playerId;
    private string _matchId;
    private GameType _gameType;
    private GameSimulation _simulation;
    private CommandStream _commandStream = new CommandStream();
    private World _world = new World();
    private BattleReplayData _replayData;
    private int _localPlayerIndex;

    /// <summary>
    /// playerId is the player whose view the room takes (in a replay, the side whose id it is, or
    /// else the home side); roomId names the match.
    /// </summary>
    public BattleRoom(string playerId, string roomId, GameType gameType)
    {
        _playerId = playerId;
        _matchId = roomId;
        _gameType = gameType;

        _simulation = new GameSimulation();
        _simulation.SyncSimulationTime(TimeManager.Now, false, false);
        _simulation.UpdateSimulation += OnSimulationStep;
        _simulation.FrameUpdate += OnSimulationFrame;
    }

    public string MatchId
    {
        get { return _matchId; }
    }

    public GameType MatchType
    {
        get { return _gameType; }
    }

    public bool Replay
    {
        get { return _gameType == GameType.Replay; }
    }

    /// <summary>
    /// The replay being watched, or null.
    /// </summary>
    public BattleReplayData ReplayData
    {
        get { return _replayData; }
    }

    public GameSimulation Simulation
    {
        get { return _simulation; }
    }

    public World World
    {
        get { return _world; }
    }

    public int LocalPlayerIndex
    {
        get { return _localPlayerIndex; }
    }

    public int LocalPlayerSide
    {
        get { return _localPlayerIndex; }
    }

    /// <summary>
    /// The opponent in a replay (from the player cache), or null when the opponent is an AI or not
    /// known.
    /// </summary>
    public Player EnemyPlayer
    {
        get
        {
            if (_replayData != null)
            {
                BattleReplayPlayerData enemy = _localPlayerIndex == 0 ? _replayData.AwayPlayer : _replayData.HomePlayer;
                if (!enemy.IsAI && !string.IsNullOrEmpty(enemy.PlayerId))
                {
                    return PlayerCache.GetOrAddPlayer(enemy.PlayerId);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Starts watching a replay: the enemy side goes to the player info screens, the simulation
    /// restarts from now, running at its time multiplier, and the replay's commands join the command
    /// stream at their times from the start.
    /// </summary>
    public void BeginReplay(BattleReplayData replayData)
    {
        _replayData = replayData;
        _matchId = replayData.Id;
        _localPlayerIndex = (replayData.AwayPlayer.PlayerId == _playerId && replayData.HomePlayer.PlayerId != _playerId) ? 1 : 0;

        BattleReplayPlayerData enemy = _localPlayerIndex == 0 ? replayData.AwayPlayer : replayData.HomePlayer;
        if (enemy.IsAI)
        {
            GUIPlayerInfoManager.Instance.SetEnemyAI(GameData<GameData_LocalAI>.Instance.GetOpponent(enemy.AIId));
        }
        else
        {
            GUIPlayerInfoManager.Instance.SetEnemyPlayer(EnemyPlayer);
        }

        DateTime startTime = TimeManager.Now;
        _simulation.SyncSimulationTime(startTime, true, true);
        foreach (CommandBase command in replayData.CreateCommands(startTime))
        {
            _commandStream.AddCommand(command);
        }
    }

    /// <summary>
    /// The rating a player had in the replayed match (0 for a player not in it or outside a replay).
    /// </summary>
    public int GetMatchRating(string playerId)
    {
        if (_replayData != null)
        {
            if (_replayData.HomePlayer.PlayerId == playerId)
            {
                return _replayData.HomePlayer.Rating;
            }
            if (_replayData.AwayPlayer.PlayerId == playerId)
            {
                return _replayData.AwayPlayer.Rating;
            }
        }
        return 0;
    }

    /// <summary>
    /// The command joins the command stream and executes when the simulation reaches its time.
    /// </summary>
    public void TransmitCommand(CommandBase command)
    {
        _commandStream.AddCommand(command);
    }

    public void Shutdown()
    {
        // Drops the room's step and frame listeners with the simulation's others.
        _simulation.Shutdown();
        if (Singleton<BattleManager>.Instance.CurrentGame == this)
        {
            Singleton<BattleManager>.Instance.CurrentGame = null;
        }
    }

    private void OnSimulationStep(FixedFloat elapsedTime)
    {
        ExecuteCommands(_simulation.SimulationTime);
    }

    /// <summary>
    /// Once the simulation has finished it takes no more steps; commands that are not time critical
    /// still run as real time reaches them.
    /// </summary>
    private void OnSimulationFrame()
    {
        if (_simulation.Finished)
        {
            ExecuteCommands(_simulation.RealTime);
        }
    }

    private void ExecuteCommands(DateTime upToTime)
    {
        SimulationCommand command = _commandStream.GetNextCommand();
        while (command != null && command.ExecutionTime <= upToTime)
        {
            _commandStream.ProcessedCommand(command);
            command.Execute();
            command = _commandStream.GetNextCommand();
        }
    }
}
