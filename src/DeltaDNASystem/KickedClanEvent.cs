/*
 * Sends a "kickedClan" analytics event for a player removed from a clan, combining GenericEvent's
 * standard parameters with clan and player details and passing it to EventCache, which records it
 * now or holds it until analytics is initialised.
 */
using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the kicked clan event.
	/// </summary>
	public class KickedClanEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public KickedClanEvent() {}

		/// <summary>
		/// Send the kicked clan event.
		/// </summary>
		/// <param name="player">Player.</param>
		public static void Send(Player player)
		{
			if (player.Ready)
			{
				Clan clan = player.Clan;
				string userId = player.Id;
				int level = player.PlayerInfo.Level;

				// If either the clan information or the clan rating is not Ready, the event is
				// dropped without being sent or cached.
				if (clan.Information.Ready && clan.Rating.Ready)
				{
					GameEvent gameEvent = GenericEvent.Generate("kickedClan");
	                gameEvent.AddParam("clanName", clan.Information.Name);
	                gameEvent.AddParam("clanMembers", clan.Information.NumMembers);
	                gameEvent.AddParam("clanRanking", clan.Rating.Rating);
	                gameEvent.AddParam("userIDKicked", userId);
	                gameEvent.AddParam("levelUserKicked", level);
	                EventCache.TriggerOrCacheEvent(gameEvent);
				}
			}
		}
	}
}
