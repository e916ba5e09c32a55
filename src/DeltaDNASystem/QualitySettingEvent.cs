using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the quality setting event.
	/// </summary>
	public class QualitySettingEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public QualitySettingEvent() {}

		/// <summary>
		/// Sends the quality setting event.
		/// NOTE: This is an event of a clicking quality setting button in UI.
		/// </summary>
		public static void Send()
		{
			GameEvent gameEvent = UITriggeredEvent.Generate("qualitySetting");
			// The quality name is sent in lower case.
			gameEvent.AddParam("quality", Options.GraphicsQualityName.ToLower());
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
