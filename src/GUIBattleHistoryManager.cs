/*
 * Keeps a list of battle history entries and exposes how many there are, each entry by index, and
 * whether the list is empty. Refresh rebuilds the list from the player's stored replays and skips
 * ranked replays whose home player is AI. The list starts empty, so the callbacks report no
 * history until Refresh runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIBattleHistoryManager : UIMappings
{
    public const string MappingCategory = "BattleHistoryManager";
    
    private List<GUIBattleHistoryEntry> _battleHistory = new List<GUIBattleHistoryEntry>();

    public static GUIBattleHistoryManager Instance;

    enum Objects
    {
        HistoryEntry,
    }

    enum States
    {
        HasHistory
    }

    public GUIBattleHistoryManager()
    {
        AddValues(typeof(Objects), GetObjectCount, null);
        AddObjects(typeof(Objects), GetObjectEntry);    
        AddStates(typeof(States), GetBooleanStateTable<States>(), GetStates);
    }

    public static void RegisterUIMappings()
    {
        GUIBattleHistoryManager mapping = new GUIBattleHistoryManager();
        mapping.RegisterMappings(MappingCategory);
    }

    public void Refresh()
    {
        // Clearing first means repeated calls rebuild the list rather than add duplicates.
        _battleHistory.Clear();

        int numReplays = Singleton<PlayerBattleHistory>.Instance.GetNumReplays();
        for( int i = 0; i < numReplays; i++ )
        {
            // A replay is skipped only when both parts hold; for example, a ranked match with an
            // AI home player is skipped, while an unranked one is kept.
            if( !Singleton<PlayerBattleHistory>.Instance.GetReplay(i).HomePlayer.IsAI || !Singleton<PlayerBattleHistory>.Instance.GetReplay(i).Ranked )
            {
                _battleHistory.Add(new GUIBattleHistoryEntry(Singleton<PlayerBattleHistory>.Instance.GetReplay(i)));
            }
        }
    }
    
    float GetObjectCount(int list)
    {
        float count = 0;
        switch( (Objects)list )
        {
            case Objects.HistoryEntry:
                count = _battleHistory.Count;
                break;
        }
        return count;
    }

    string GetStates(int id)
    {
        string state = string.Empty;
        switch( (States)id )
        {
            case States.HasHistory:
                // "Enabled" appears only after Refresh has added at least one entry.
                if( _battleHistory.Count > 0 )
                {
                    state = "Enabled";
                }
                else
                {
                    state = "Disabled";
                }
                break;
        }
        return state;
    }

    UIObjectInterface GetObjectEntry(int list, int index)
    {
        UIObjectInterface entry = null;
        switch( (Objects)list )
        {
            case Objects.HistoryEntry:
                // An index outside the list returns null.
                if( index >= 0 &&
                    index < _battleHistory.Count )
                {
                    entry = _battleHistory[index];
                }
                break;
        }
        return entry;
    }
}
