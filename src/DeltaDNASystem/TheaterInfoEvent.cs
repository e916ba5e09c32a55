using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the theater info event.
	/// </summary>
	public static class TheaterInfoEvent
	{
		/// <summary>
		/// Sends the theater info event.
		/// NOTE: This is an event of the player asking the arenas screen to show their current arena.
		/// </summary>
		public static void Send()
		{
			// The event is built through UITriggeredEvent and has no extra parameters.
			GameEvent gameEvent = UITriggeredEvent.Generate("theaterInfo");
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
