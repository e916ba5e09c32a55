using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the level up event.
	/// </summary>
	public class LevelUpEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LevelUpEvent() {}

		/// <summary>
		/// Sends level up event with the player's current level.
		/// </summary>
		public static void Send()
		{
			GameEvent gameEvent = GenericEvent.Generate("levelUp");

		    Player defaultPlayer = Singleton<PlayerManager>.Instance.DefaultPlayer;
		    // The level is added only when the default player is ready, otherwise levelUp is sent
		    // without it.
		    if (defaultPlayer != null && defaultPlayer.Ready)
		    {
		        gameEvent.AddParam("levelUpName", defaultPlayer.PlayerInfo.Level.ToString());
		    }

		    EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
