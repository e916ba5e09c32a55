/*
 * Wraps one side of a replay for display: it turns the deck that side used into card wrappers,
 * identifies the player either as a local AI definition or by player id, and registers callbacks
 * for score and rating labels, result and rating-change states, and the card list. The match
 * result is not computed here; the owning entry sets it.
 */
using UnityEngine;

public class GUIBattleHistoryEntryPlayer : GUIPlayerInfo
{
    public const string MappingCategory = "BattleHistoryEntryPlayer";
    
    private BattleReplayPlayerData _playerData;
    
    /// <summary>
    /// Holds one GUICard for each entry in UsedDeck, in deck order; it stays null when there is no
    /// player data.
    /// </summary>
    private GUICard[] _cards;

    /// <summary>
    /// Set by the owning entry from the scores, and null until then; GetState returns it unchanged.
    /// </summary>
    public string PlayerMatchResult;

    private static int _sLocalizedPlusId = StringUID.GenerateUID("Replay_PositiveRating");
    private static int _sLocalizedMinusId = StringUID.GenerateUID("Replay_NegativeRating");

    enum Objects
    {
        UsedCards
    }
    
    enum Labels
    {
        Score,
        MatchRating,
        MatchRatingAdjustment
    }
    
    enum States
    {
        MatchResult,
        MatchRatingAdjustmentState
    }

    public GUIBattleHistoryEntryPlayer(BattleReplayPlayerData playerData)
    {
        _playerData = playerData;
        if( _playerData != null )
        {
            _cards = new GUICard[playerData.UsedDeck.Length];
            for( int i = 0;  i < playerData.UsedDeck.Length; i++ )
            {
                _cards[i] = new GUICard();
                _cards[i].Card = playerData.UsedDeck[i];    
            }

            // The literal id "AI" marks a local AI side; if the AIId has no definition, the first
            // opponent is used instead, so SetAI always receives a lookup result.
            if( _playerData.PlayerId == "AI" )
            {
                LocalAIDefinition aiDef = GameData<GameData_LocalAI>.Instance.GetOpponent( _playerData.AIId );
                if( aiDef == null )
                {
                    aiDef = GameData<GameData_LocalAI>.Instance.GetFirstOpponent();
                }

                SetAI( aiDef );
            }
            else
            {
                SetPlayerId( _playerData.PlayerId, null );
            }
        }

        AddLabels(typeof(Labels), GetLabel, null);
        AddObjects(typeof(Objects), GetObjectEntry);
        // The same Objects enum supplies the card count, so a list's size and its entries share
        // one id.
        AddValues(typeof(Objects), GetObjectCount, null);
        // The rows follow the States order: match result first, then rating change.
        AddStates(typeof(States), new string[][]{new string[]{"Win","Draw","Loss"},
                                                    new string[]{"Positive","Negative","NoChange"}}, GetState);
    }

    public static void RegisterUIMappings()
    {
        GUIBattleHistoryEntryPlayer mapping = new GUIBattleHistoryEntryPlayer(null);
        mapping.RegisterMappings(MappingCategory);
    }

    string GetLabel(int label)
    {
        string text = string.Empty;
        switch( (Labels)label )
        {
            case Labels.MatchRating:
                text = _playerData.Rating.ToString();
                break;
            case Labels.MatchRatingAdjustment:
                // The sign is dropped from the number and carried by the choice of template
                // instead; for example, -12 shows "12" in the negative template, while 0 uses the
                // positive one.
                string display = Mathf.Abs( _playerData.RatingAdjustment ).ToString();
                if( _playerData.RatingAdjustment < 0 )
                {
                    text = GUIString.FormatString(_sLocalizedMinusId, display);
                }
                else
                {
                    text = GUIString.FormatString(_sLocalizedPlusId, display);
                }
                break;
            case Labels.Score:
                text = _playerData.Score.ToString();
                break;
        }
        return text;
    }

    string GetState(int id)
    {
        string state = string.Empty;
        switch( (States)id )
        {
            case States.MatchResult:
                state = PlayerMatchResult;
                break;
            case States.MatchRatingAdjustmentState:
                // Unlike the label, zero gets its own "NoChange" state.
                if( _playerData.RatingAdjustment > 0 )
                {
                    state = "Positive";
                }
                else if( _playerData.RatingAdjustment < 0 )
                {
                    state = "Negative";
                }
                else
                {
                    state = "NoChange";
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
            case Objects.UsedCards:
                if( _cards != null )
                {
                    // An out-of-range index returns null instead of throwing.
                    if( index >= 0 &&
                        index < _cards.Length )
                    {
                        entry = _cards[index];
                    }
                }
                break;
        }
        return entry;
    }

    float GetObjectCount(int list)
    {
        float count = 0;
        switch( (Objects)list )
        {
            case Objects.UsedCards:
                // Returned as a float to match the value callback; it is 0 when there are no
                // cards.
                count = _cards == null ? 0 : _cards.Length;
                break;
        }
        return count;
    }
}
