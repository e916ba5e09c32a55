/*
 * Wraps one stored battle replay for display. The constructor scores the match, builds a child
 * wrapper for each side, and works out which side is the local player by comparing player ids. It
 * then registers callbacks for labels, child objects, states and functions under the enum types
 * below, and each callback picks its case by casting the incoming int to that enum. The Watch and
 * Share functions act on the same replay: Watch starts replay playback, and Share hands the replay
 * id to the player's clan.
 */
using UnityEngine;

public class GUIBattleHistoryEntry : UIMappings
{
    public const string MappingCategory = "BattleHistoryEntry";

    /// <summary>
    /// Stays null for the instance built by RegisterUIMappings, so none of the player fields below
    /// are set for that instance.
    /// </summary>
    private BattleReplayData        _replayData;


    /// <summary>
    /// True if either side is flagged IsAI; GetState combines it with Ranked to choose the
    /// MatchType string.
    /// </summary>
    private bool _isAIMatch;


    /// <summary>
    /// Home and away wrappers in the order the replay stores them; the local and enemy fields below
    /// point at these same two objects rather than copies.
    /// </summary>
    private GUIBattleHistoryEntryPlayer _homePlayer;
    private GUIBattleHistoryEntryPlayer _awayPlayer;

    /// <summary>
    /// Kept so GetState can compare scores from the local player's side without checking which side
    /// is home.
    /// </summary>
    private BattleReplayPlayerData _localPlayerBattleData;
    private BattleReplayPlayerData _enemyPlayerBattleData;

    private GUIBattleHistoryEntryPlayer _localPlayer;
    private GUIBattleHistoryEntryPlayer _enemyPlayer;

    /// <summary>
    /// Computed once for the class and used by GetLabel as the localized template for the time
    /// since the match.
    /// </summary>
    private static int _sLocalizedTimeId = StringUID.GenerateUID("Replay_TimeSinceMatch");

    enum Objects
    {
        HomePlayer,
        AwayPlayer,
        LocalPlayer,
        EnemyPlayer
    }

    enum Labels
    {
        Id,
        TimeSinceMatch
    }

    /// <summary>
    /// The three string tables passed to AddStates in the constructor are listed in the same order
    /// as these entries.
    /// </summary>
    enum States
    {
        LocalPlayerMatchResult,
        CanShare,
        MatchType
    }

    enum Functions
    {
        Watch,
        Share
    }

    public GUIBattleHistoryEntry(BattleReplayData replayData)
    {
        _replayData = replayData;

        if( _replayData != null )
        {
            _homePlayer = new GUIBattleHistoryEntryPlayer(_replayData.HomePlayer);
            _awayPlayer = new GUIBattleHistoryEntryPlayer(_replayData.AwayPlayer);

            // A match counts as an AI match when either side is AI, not just the away side.
            _isAIMatch = _replayData.HomePlayer.IsAI || _replayData.AwayPlayer.IsAI;

            // Results come only from scores; for example, home 3 and away 1 gives home "Win" and
            // away "Loss", and equal scores give "Draw" to both.
            if (_replayData.HomePlayer.Score > _replayData.AwayPlayer.Score)
            {
                _homePlayer.PlayerMatchResult = "Win";
                _awayPlayer.PlayerMatchResult = "Loss";
            }
            else if(_replayData.HomePlayer.Score == _replayData.AwayPlayer.Score)
            {
                _homePlayer.PlayerMatchResult = "Draw";
                _awayPlayer.PlayerMatchResult = "Draw";
            }
            else
            {
                _homePlayer.PlayerMatchResult = "Loss";
                _awayPlayer.PlayerMatchResult = "Win";
            }
                

            string localPlayerID = Singleton<PlayerManager>.Instance.DefaultPlayer.Id;

            // Only a match on the away id makes the away side local, so a replay in which neither
            // id matches the local player shows the home side as local.
            if (_replayData.AwayPlayer.PlayerId == localPlayerID)
            {
                    _enemyPlayer            = _homePlayer;
                    _localPlayer            = _awayPlayer;

                    _enemyPlayerBattleData  = _replayData.HomePlayer;
                    _localPlayerBattleData  = _replayData.AwayPlayer;
            }
            else
            {
                _localPlayer            = _homePlayer;
                _enemyPlayer            = _awayPlayer;

                _localPlayerBattleData  = _replayData.HomePlayer;
                _enemyPlayerBattleData  = _replayData.AwayPlayer;
            }
        }     

        // Registration runs even when replayData is null, so the mapping instance still lists
        // every label, object, state and function.
        AddLabels(typeof(Labels), GetLabel, null);
        AddObjects(typeof(Objects), GetObjectEntry);
        AddStates(typeof(States), new string[][]{new string[]{"Win","Draw","Loss"},
                                                    BooleanStates,
                                                    new string[]{"Ranked","RankedAI","Friendly", "AI"}}, GetState);
        AddFunctions(typeof(Functions), ExecuteFunction); 
    }

    public static void RegisterUIMappings()
    {
        GUIBattleHistoryEntry mapping = new GUIBattleHistoryEntry(null);
        mapping.RegisterMappings(MappingCategory);
    }

    /// <summary>
    /// Runs the action picked by casting the function id to Functions; unknown ids do nothing.
    /// </summary>
    private void ExecuteFunction(int id)
    {
        Functions function = (Functions)id;
        switch (function)
        {
            case Functions.Share:
                // Sharing needs a clan, matching the CanShare state; without one, nothing is
                // shared or recorded.
                if (Singleton<PlayerManager>.Instance.DefaultPlayer.Clan != null)
                {
                    Singleton<PlayerManager>.Instance.DefaultPlayer.Clan.Management.ShareReplay(_replayData.Id);
                    Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerStats.HasSharedReplay = true;
                    DeltaDNASystem.ReplayEvent.Send(DeltaDNASystem.ReplayEvent.ReplayEventType.Share);
                }
                break;

            case Functions.Watch:
                if (_replayData != null)
                {
                    if (GUIHelper.IsUIVisible("Alliance"))
                    {
                        DeltaDNASystem.ReplayEvent.Send(DeltaDNASystem.ReplayEvent.ReplayEventType.AllianceWatch);
                    }
                    else
                    {
                        DeltaDNASystem.ReplayEvent.Send(DeltaDNASystem.ReplayEvent.ReplayEventType.Watch);
                    }

                    // CurrentGame is assigned before BeginReplay because BeginReplay is called on
                    // that same property, and the room is keyed to the home player's id.
                    Singleton<BattleManager>.Instance.CurrentGame = new BattleRoom(_replayData.HomePlayer.PlayerId, string.Empty, BattleRoom.GameType.Replay);
                    Singleton<BattleManager>.Instance.CurrentGame.BeginReplay(_replayData);
                    // The game state switches only after the replay has been loaded into the new
                    // room.
                    GameState.Switch<GameState_WatchReplay>();
                }   
                break;    
        }
    }
    
    /// <summary>
    /// Returns an empty string for any case whose data is missing, such as the mapping instance.
    /// </summary>
    string GetState(int id)
    {
        string state = string.Empty;
        switch( (States)id )
        {
            case States.LocalPlayerMatchResult:
                if( _localPlayerBattleData != null )
                {
                    // Gives the same result as the local wrapper's PlayerMatchResult, but read
                    // directly from the stored battle data.
                    if( _localPlayerBattleData.Score > _enemyPlayerBattleData.Score )
                    {
                        state = "Win";
                    }
                    else if( _localPlayerBattleData.Score == _enemyPlayerBattleData.Score )
                    {
                        state = "Draw";
                    }
                    else
                    {
                        state = "Loss";    
                    }
                }
                break;       
            case States.CanShare:
                if( Singleton<PlayerManager>.Instance.DefaultPlayer.Clan != null )
                {
                    state = "Enabled";
                }
                else
                {
                    state = "Disabled";
                } 
                break;
            case States.MatchType:
                // Ranked is checked first; for example, a ranked AI match gives "RankedAI", while
                // an unranked AI match gives "AI".
                if( _replayData != null )
                {
                    if( _replayData.Ranked )
                    {
                        if( _isAIMatch )
                        {
                            state = "RankedAI";
                        }
                        else
                        {
                            state = "Ranked";
                        }
                    }
                    else if( _isAIMatch )
                    {
                        state = "AI";
                    }
                    else
                    {
                        state = "Friendly";
                    }
                }
                break;
        }
        return state;
    }
    
    string GetLabel(int label)
    {
        string text = string.Empty;
        switch( (Labels)label )
        {
            case Labels.Id:
                text = _replayData.Id;
                break;
            case Labels.TimeSinceMatch:
                // The elapsed time is formatted first and then inserted into the localized
                // template.
                text = GUIString.FormatString(_sLocalizedTimeId, GUIString.GetFormattedTime( _replayData.TimeSinceMatch ));
                break;
        }
        return text;
    }
    
    /// <summary>
    /// Each list holds one object, so index is ignored; an unknown list returns null.
    /// </summary>
    UIObjectInterface GetObjectEntry(int list, int index)
    {
        UIObjectInterface entry = null;
        switch( (Objects)list )
        {
            case Objects.HomePlayer:
                entry = _homePlayer;
                break;
            case Objects.AwayPlayer:
                entry = _awayPlayer;
                break;
            case Objects.LocalPlayer:
                entry = _localPlayer;
                break;
            case Objects.EnemyPlayer:
                entry = _enemyPlayer;
                break;
        }
        return entry;
    }
}
