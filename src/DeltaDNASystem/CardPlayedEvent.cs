using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the card played event.
	/// </summary>
	public class CardPlayedEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CardPlayedEvent() {}

		/// <summary>
		/// Sends the card played DeltaDNA event.
		/// </summary>
		/// <param name="playedCard">The card that was played.</param>
		/// <param name="receivedTime">Time the card play was received, in seconds.</param>
		public static void Send(EntityDefinition playedCard, float receivedTime)
		{
			// Collection data is left out here because this event is sent for every card played.
			GameEvent gameEvent = GenericEvent.Generate("cardPlayed", null, false);
			string matchID = BattleManager.Instance.CurrentGame.MatchId;
			gameEvent.AddParam("matchID", matchID);

			// Any match type other than ranked or plain multiplayer counts as "training".
			string matchType = "training";
			switch(BattleManager.Instance.CurrentGame.MatchType)
			{
			case global::BattleRoom.GameType.MultiplayerRanked : matchType = "pvp"; break;
			case global::BattleRoom.GameType.Multiplayer : matchType = "friendly"; break;
			}
			gameEvent.AddParam("matchType", matchType);
			gameEvent.AddParam("cardID", playedCard.AnalyticsId.ToString());
			gameEvent.AddParam("cardName", playedCard.Id);

            gameEvent.AddParam("fps", Game.Instance.CurrentFPS);

			// Seconds are converted to whole milliseconds and the fraction is dropped, so 1.2345 s
			// becomes 1234.
			gameEvent.AddParam("receivedTime", (int)(receivedTime * 1000));

			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
