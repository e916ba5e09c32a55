using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the match started event.
	/// </summary>
	public class MatchStartedEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MatchStartedEvent() {}

		/// <summary>
		/// Sends the match started event.
		/// </summary>
		public static void Send()
		{
			GameEvent gameEvent = GenericEvent.Generate("matchStarted");
			string matchID = BattleManager.Instance.CurrentGame.MatchId;
			gameEvent.AddParam("matchID", matchID);

			// Add deck info
			Player enemyAcc = BattleManager.Instance.CurrentGame.EnemyPlayer;
			// AddDeck returns the event to use from here on, and the enemy player passed to it may
			// be null.
			gameEvent = EventUtils.AddDeck(gameEvent, enemyAcc);
            // Add opponent info
			if (enemyAcc != null && enemyAcc.Ready)
			{
				gameEvent.AddParam("opponentUserID", enemyAcc.Id);
			}

			// This is not a replacement for Victory/Defeat
			// This is to tell the opponent type
			// pvp -> ranked match
			// training -> Vs AI or Replay
			// friendly -> Other human opponent

			string matchType = "training";
			// Any match type other than ranked or plain multiplayer counts as "training".
			switch(BattleManager.Instance.CurrentGame.MatchType)
			{
			case global::BattleRoom.GameType.MultiplayerRanked : matchType = "pvp"; break;
			case global::BattleRoom.GameType.Multiplayer : matchType = "friendly"; break;
			}
			gameEvent.AddParam("matchType", matchType);

			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
