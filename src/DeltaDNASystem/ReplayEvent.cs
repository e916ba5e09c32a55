using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the replay event.
	/// </summary>
	public class ReplayEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ReplayEvent() {}

		/// <summary>
		/// Sends the replay event.
		/// </summary>
		/// <param name="type">Type.</param>
		public static void Send(ReplayEventType type)
		{
			GameEvent gameEvent = UITriggeredEvent.Generate("replay");
			// The enum name is sent in lower case, e.g. AllianceWatch becomes "alliancewatch".
			gameEvent.AddParam("UIType", type.ToString().ToLower());
			EventCache.TriggerOrCacheEvent(gameEvent);
		}

		/// <summary>
		/// Replay event type.
		/// </summary>
		public enum ReplayEventType
		{
			Share,
			Watch,
			AllianceWatch
		}
	}
}
