using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the focus event.
	/// </summary>
	public class FocusEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FocusEvent() {}

		/// <summary>
		/// Sends the focus event.
		/// </summary>
		/// <param name="hasFocus">If set to <c>true</c> user is in focus.</param>
		public static void Send(bool hasFocus)
		{
			GameEvent gameEvent = GenericEvent.Generate("focus");
			// Focus is sent as the string "in" or "out".
			gameEvent.AddParam("entry", hasFocus ? "in" : "out");
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
