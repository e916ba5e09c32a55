/// <summary>
/// The outcome of a match search: how long the player queued and who was found.
/// </summary>
public class MatchMakingResult
{
    private double _timeInQueueMilliseconds;
    private int _resultOpponentRating;
    private string _resultOpponent;

    public double TimeInQueueMilliseconds
    {
        get { return _timeInQueueMilliseconds; }
    }

    public int ResultOpponentRating
    {
        get { return _resultOpponentRating; }
    }

    /// <summary>
    /// The opponent's player id.
    /// </summary>
    public string ResultOpponent
    {
        get { return _resultOpponent; }
    }
}
