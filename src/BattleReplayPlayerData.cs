/*
 * Holds one side of a replay and copies it to and from a PlayerIO DatabaseObject. The value
 * constructor is used when the side is built in code. The DatabaseObject constructor reads back
 * the keys that Save writes: PlayerId, AIId, Rating, RatingAdjustment, Score and UsedDeck. A null
 * aiId or deck becomes an empty string or an empty array, so both paths leave no null in them.
 * Each deck card keeps only its Id and Level.
 */
using PlayerIOClient;

/// <summary>
/// One side of a replayed battle: who played (an AI opponent has the player id "AI" and its AI
/// definition id in AIId), the rating they had, the rating change the battle gave, their score and
/// the cards of the deck they used.
/// </summary>
public class BattleReplayPlayerData
{
    public const string AIPlayerId = "AI";

    private string _playerId;
    private string _aiId;
    private int _rating;
    private int _ratingAdjustment;
    private int _score;
    private Card[] _usedDeck;

    public BattleReplayPlayerData(string playerId, string aiId, int rating, int ratingAdjustment, int score, Card[] usedDeck)
    {
        _playerId = playerId;
        _aiId = aiId == null ? string.Empty : aiId;
        _rating = rating;
        _ratingAdjustment = ratingAdjustment;
        _score = score;
        // UsedDeck hands out this same array and does not copy it.
        _usedDeck = usedDeck == null ? new Card[0] : usedDeck;
    }

    public BattleReplayPlayerData(DatabaseObject data)
    {
        _playerId = data.GetString("PlayerId", string.Empty);
        _aiId = data.GetString("AIId", string.Empty);
        _rating = data.GetInt("Rating", 0);
        _ratingAdjustment = data.GetInt("RatingAdjustment", 0);
        _score = data.GetInt("Score", 0);

        DatabaseArray deck = data.GetArray("UsedDeck");
        // When there is no UsedDeck array, the deck is empty and the loop does not run.
        _usedDeck = new Card[deck == null ? 0 : deck.Count];
        for (int i = 0; i < _usedDeck.Length; i++)
        {
            DatabaseObject cardData = deck.GetObject(i);
            // Each card is built from its id with 0, and then given its stored Level, which is 1
            // when none was saved.
            _usedDeck[i] = new Card(cardData.GetString("Id", string.Empty), 0);
            _usedDeck[i].Level = cardData.GetInt("Level", 1);
        }
    }

    public void Save(DatabaseObject data)
    {
        data.Set("PlayerId", _playerId);
        data.Set("AIId", _aiId);
        data.Set("Rating", _rating);
        data.Set("RatingAdjustment", _ratingAdjustment);
        data.Set("Score", _score);

        DatabaseArray deck = new DatabaseArray();
        foreach (Card card in _usedDeck)
        {
            DatabaseObject cardData = new DatabaseObject();
            cardData.Set("Id", card.Id);
            cardData.Set("Level", card.Level);
            deck.Add(cardData);
        }
        data.Set("UsedDeck", deck);
    }

    public string PlayerId
    {
        get { return _playerId; }
    }

    public string AIId
    {
        get { return _aiId; }
    }

    public bool IsAI
    {
        // This is decided by the player id alone. An AIId that is not empty does not make a side
        // count as AI.
        get { return _playerId == AIPlayerId; }
    }

    public int Rating
    {
        get { return _rating; }
    }

    public int RatingAdjustment
    {
        get { return _ratingAdjustment; }
    }

    public int Score
    {
        get { return _score; }
    }

    public Card[] UsedDeck
    {
        get { return _usedDeck; }
    }
}
