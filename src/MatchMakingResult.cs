/// <summary>
/// The outcome of a match search: how long the player queued and who was found.
/// </summary>
public class MatchMakingResult
{
    public double TimeInQueueMilliseconds { get; set; }

    public int ResultOpponentRating { get; set; }

    /// <summary>
    /// The opponent's player id.
    /// </summary>
    public string ResultOpponent { get; set; }
}
