using System.Collections.Generic;

/// <summary>
/// The replays of a player's battles, newest first, loaded from storage by LoadHistory. When a load
/// finishes the battle history screen is refreshed.
/// </summary>
public class PlayerBattleHistory : Singleton<PlayerBattleHistory>
{
    private BattleReplayLoader _loader;
    private List<BattleReplayData> _replays = new List<BattleReplayData>();

    public void LoadHistory(string playerId)
    {
        _replays.Clear();
        _loader = new BattleReplayLoader(BattleReplayData.PlayerHistoryTable, playerId);
        Update();
    }

    /// <summary>
    /// Advances a load in progress; called every frame.
    /// </summary>
    public void Update()
    {
        if (_loader != null && _loader.Update())
        {
            _replays = _loader.Replays;
            _loader = null;
            if (GUIBattleHistoryManager.Instance != null)
            {
                GUIBattleHistoryManager.Instance.Refresh();
            }
        }
    }

    public int GetNumReplays()
    {
        return _replays.Count;
    }

    public BattleReplayData GetReplay(int index)
    {
        return _replays[index];
    }
}
