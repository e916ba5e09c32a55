using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the match search cancel event.
	/// </summary>
	public class MatchSearchCancelEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MatchSearchCancelEvent() {}

		/// <summary>
		/// Sends the match search cancel event.
		/// </summary>
		public static void Send()
		{
			// The event is built through UITriggeredEvent and has no extra parameters.
			GameEvent gameEvent = UITriggeredEvent.Generate("matchSearchCancel");
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
