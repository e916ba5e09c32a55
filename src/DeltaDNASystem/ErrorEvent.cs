using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the error event.
	/// </summary>
	internal class ErrorEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ErrorEvent() {}

		/// <summary>
		/// Sends the error event.
		/// </summary>
		/// <param name="errorType">Error type.</param>
		/// <param name="errorSubType">Error sub type.</param>
		/// <param name="errorMessage">Error message.</param>
		public static void Send(string errorType, string errorSubType = "", string errorMessage = "")
		{
			// Error type, subtype and message are always sent, and the optional ones default to
			// empty strings.
			GameEvent gameEvent = GenericEvent.Generate("error");
			gameEvent.AddParam("errorType", errorType);
			gameEvent.AddParam("errorSubType", errorSubType);
			gameEvent.AddParam("errorMessage", errorMessage);
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
