using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the match ended event.
	/// </summary>
	public class MatchEndedEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MatchEndedEvent() {}

		/// <summary>
		/// Sends the match ended event.
		/// </summary>
		/// <param name="matchResult">Match result.</param>
		/// <param name="starsCount">Star earned</param>
		public static void Send(string matchResult, int starsCount)
		{
			// Match id and type come from BattleManager's current game, so this has to be called
			// while that game is still set.
			GameEvent gameEvent = GenericEvent.Generate("matchEnded");
			gameEvent.AddParam("matchResult", matchResult);
			gameEvent.AddParam("stars", starsCount);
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
