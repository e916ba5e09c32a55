using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the donate card event.
	/// </summary>
	public class DonateCardEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DonateCardEvent() {}

		/// <summary>
		/// Sends the donate card event. 
		/// This is true user created event in a UI. Event has card requested to be donated.
		/// </summary>
		/// <param name="donatedCard">Donated card.</param>
		public static void Send(Card donatedCard)
		{
			// Add card info
			GameEvent gameEvent = GenericEvent.Generate("donateCard");
			// The numeric analytics id is sent as a string next to the card's own id.
			gameEvent.AddParam("cardID", donatedCard.CardDefinition.AnalyticsId.ToString());
			gameEvent.AddParam("cardName", donatedCard.CardDefinition.Id);

			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
