using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the player error event.
	/// </summary>
	public class PlayerErrorEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public PlayerErrorEvent() {}

		/// <summary>
		/// Sends the player error event.
		/// </summary>
		public static void Send(NetworkErrorHandling.ConnectionIssue connectionIssue, string errorMessage)
		{
			GameEvent gameEvent = GenericEvent.Generate("playerError");
			// The name of the connection issue is sent as the error type.
			gameEvent.AddParam("errorType", connectionIssue.ToString());
			gameEvent.AddParam("errorMessage", errorMessage);
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
