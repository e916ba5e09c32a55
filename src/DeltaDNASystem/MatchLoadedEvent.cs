using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the match loaded event.
	/// </summary>
	public class MatchLoadedEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MatchLoadedEvent() {}

		/// <summary>
		/// Sends the match loaded event.
		/// </summary>
		/// <param name="result">Direct reference to the constructed match making result</param>
		public static void Send(MatchMakingResult result)
		{
			GameEvent gameEvent = GenericEvent.Generate("matchLoaded");
			// Queue time is cut to a whole number of milliseconds.
			gameEvent.AddParam("loadingTime", (int)result.TimeInQueueMilliseconds);
			gameEvent.AddParam("opponentScore", result.ResultOpponentRating);
			gameEvent.AddParam("opponentUserID", result.ResultOpponent);

			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
