using System.Collections.Generic;

/// <summary>
/// The replays of the chosen arena, loaded from storage by Refresh; the replay viewer screen is
/// refreshed when a load finishes.
/// </summary>
public class ReplayViewer
{
    public static ReplayViewer Instance;

    private int _arena;
    private BattleReplayLoader _loader;
    private List<BattleReplayData> _replays = new List<BattleReplayData>();

    public ReplayViewer()
    {
    }

    /// <summary>
    /// The arena whose replays are shown (its arena level).
    /// </summary>
    public int Arena
    {
        get { return _arena; }
        set { _arena = value; }
    }

    public bool IsLoaded
    {
        get { return _loader == null; }
    }

    /// <summary>
    /// Reloads the replays of the current arena.
    /// </summary>
    public void Refresh()
    {
        _replays.Clear();
        _loader = new BattleReplayLoader(BattleReplayData.ArenaReplaysTable, _arena.ToString());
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
            if (GUIReplayViewer.Instance != null)
            {
                GUIReplayViewer.Instance.Refresh();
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
