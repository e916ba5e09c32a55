using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the match search event.
	/// </summary>
	public class MatchSearchEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MatchSearchEvent() {}

		/// <summary>
		/// Sends the match search event.
		/// </summary>
		public static void Send()
		{
			// The event is built through UITriggeredEvent and has no extra parameters.
			GameEvent gameEvent = UITriggeredEvent.Generate("matchSearch");
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
