/*
 * Exposes the replay list to the UI mapping system under the "ReplayViewer" category: the
 * constructor binds enum-indexed objects, states, labels and functions to handlers, and
 * RegisterUIMappings registers one instance. Refresh rebuilds a filtered local list from
 * ReplayViewer.Instance. The object count, entry lookup and HasResults state all read that local
 * list, so they reflect the last Refresh call rather than the live replay store.
 */
using FullInspector;

public class GUIReplayViewer : UIMappings {
    enum Objects {
        ReplayEntry
    };

    enum States {
        HasResults,
        LoadingSpinner,
        AllowAI
    };

    enum Labels {
        CurrentArena
    };

    enum Functions {
        Refresh,
        AllowAI
    };

    public const string MappingCategory = "ReplayViewer";

    public static GUIReplayViewer Instance;

    bool _allowAI;

    /// <summary>
    /// Filtered snapshot of replays, empty until Refresh runs.
    /// </summary>
    System.Collections.Generic.List<GUIBattleHistoryEntry> _replayResults = new System.Collections.Generic.List<GUIBattleHistoryEntry>();

    // Constructor
    public GUIReplayViewer() {
        AddValues(typeof(Objects), GetObjectCount, null);
        AddObjects(typeof(Objects), GetObjectEntry);
        AddStates(typeof(States), UIMappings.GetBooleanStateTable<States>(), GetStates);
        AddLabels(typeof(Labels), GetLabel, SetLabel);
        AddFunctions(typeof(Functions), ExecuteFunction);
    }

    public static void RegisterUIMappings() {
        GUIReplayViewer replayViewerScreen = new GUIReplayViewer();
        replayViewerScreen.RegisterMappings(MappingCategory);
    }

    public void Refresh() {
        _replayResults.Clear();

        int numReplays = ReplayViewer.Instance.GetNumReplays();

        // With zero replays the list stays empty and HasResults reports "Disabled".
        for (int i = 0; i < numReplays; ++i) {
            if (IsReplayValid(ReplayViewer.Instance.GetReplay(i))) {
                _replayResults.Add(new GUIBattleHistoryEntry(ReplayViewer.Instance.GetReplay(i)));
            }
        }
    }

    /// <summary>
    /// A replay passes only if it is ranked and, while _allowAI is false, neither player is AI; for
    /// example, an unranked human-versus-human replay is rejected.
    /// </summary>
    bool IsReplayValid(BattleReplayData replay) {
        // Filter out AI.
        if (!_allowAI) {
            if (replay.HomePlayer.IsAI || replay.AwayPlayer.IsAI) {
                return false;
            }
        }

        // Only for ranked battles
        if (!replay.Ranked) {
            return false;
        }

        return true;
    }

    void SetLabel(int id, string value) {
        switch ((Labels)id) {
            case Labels.CurrentArena: {
                    int arenaIndex = -1;
                    // Non-numeric text leaves the arena unchanged and triggers no reload; "3" sets
                    // Arena to 3 and asks the store to refresh.
                    if (int.TryParse(value, out arenaIndex)) {
                        ReplayViewer.Instance.Arena = arenaIndex;
                        ReplayViewer.Instance.Refresh();
                    }
                }
                break;
            default: break;
        }
    }

    void ExecuteFunction(int id) {
        switch ((Functions)id) {
            case Functions.Refresh:
                // This refreshes the store, not the local list, which only this class's Refresh
                // rebuilds.
                ReplayViewer.Instance.Refresh();
                break;

            case Functions.AllowAI:
                // Rebuilding at once keeps the count and entries in step with the new filter.
                _allowAI = !_allowAI;
                Refresh();
                break;
            default: break;
        }
    }

    string GetLabel(int id) {
        string result = string.Empty;

        switch ((Labels)id) {
            case Labels.CurrentArena:
                // Yields an empty string when no store exists yet.
                if (ReplayViewer.Instance != null) {
                    result = ReplayViewer.Instance.Arena.ToString();
                }
                break;
            default: break;
        }

        return result;
    }

    float GetObjectCount(int list) {
        float result = 0;

        switch ((Objects)list) {
            case Objects.ReplayEntry:
                // The list length is returned as a float.
                result = _replayResults.Count;
                break;
            default: break;
        }

        return result;
    }

    string GetStates(int id) {
        string result = string.Empty;

        switch ((States)id) {
            case States.HasResults:
                if (_replayResults.Count > 0) {
                    result = "Enabled";
                } else {
                    result = "Disabled";
                }
                break;
            case States.LoadingSpinner:
                // The spinner shows only while an existing store reports not loaded; a missing
                // store counts as "Disabled".
                if (ReplayViewer.Instance != null && !ReplayViewer.Instance.IsLoaded) {
                    result = "Enabled";
                } else {
                    result = "Disabled";
                }
                break;
            case States.AllowAI:
                result = _allowAI ? "Enabled" : "Disabled";
                break;
            default: break;
        }

        return result;
    }

    UIObjectInterface GetObjectEntry(int list, int index) {
        UIObjectInterface result = null;

        switch ((Objects)list) {
            case Objects.ReplayEntry:
                // An out-of-range index yields null rather than throwing.
                if (index >= 0 && index < _replayResults.Count) {
                    result = _replayResults[index];
                }
                break;
            default: break;
        }

        return result;
    }
}
