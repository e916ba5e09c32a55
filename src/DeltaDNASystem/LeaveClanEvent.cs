using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the leave clan event.
	/// </summary>
	public class LeaveClanEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LeaveClanEvent() {}

		/// <summary>
		/// Sends the leave clan event.
		/// </summary>
		/// <param name="clan">Clan.</param>
		/// <param name="type">Event type</param>
		public static void Send(Clan clan, string type)
		{
			// Nothing is sent unless the clan information and rating are both ready, so the event
			// can be dropped quietly.
			if (clan.Information.Ready && clan.Rating.Ready)
			{
				GameEvent gameEvent = GenericEvent.Generate("leaveClan");
				gameEvent.AddParam("clanName", clan.Information.Name);
				gameEvent.AddParam("clanMembers", clan.Information.NumMembers);
				gameEvent.AddParam("clanRanking", clan.Rating.Rating);
				gameEvent.AddParam("leavingReason", type);

				EventCache.TriggerOrCacheEvent(gameEvent);
			}
		}
	}
}
