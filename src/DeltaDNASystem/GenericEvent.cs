using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the generic event.
	/// </summary>
	public class GenericEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public GenericEvent() {}

		/// <summary>
		/// Generates a generic event with standard parameters / collections added.
		/// </summary>
		/// <returns>The generated generic event.</returns>
		/// <param name="eventName">Event name.</param>
		/// <param name="addToThisEvent">Existing event to add the parameters to, or null for a new one.</param>
		/// <param name="addCollection">If set to <c>true</c> include collection.</param>
		/// <param name="premiumPurchasedAdjustment">Amount added to the purchased premium currency.</param>
		public static GameEvent Generate(string eventName, GameEvent addToThisEvent = null, bool addCollection = true, int premiumPurchasedAdjustment = 0)
		{
			// When an existing event is passed in, eventName is ignored and the standard
			// parameters are added to that event.
			GameEvent gameEvent = addToThisEvent;
			if (gameEvent == null)
			{
				gameEvent = new GameEvent(eventName);
			}

			// The store source is always added, even before initialisation.
			gameEvent.AddParam("storeSource", DrPlatform.InstallSource);

			// Player, version and collection data are added only after initialisation, so cached
			// events lack them.
			if (DeltaDNALogin.HasBeenInitialized())
			{
				Player player = PlayerManager.Instance.DefaultPlayer;

				gameEvent.AddParam("clientVersion", DDNA.Instance.ClientVersion);
				// Player stats are included only once the default player exists and is ready.
				if (player != null && player.Ready)
				{
					gameEvent.AddParam("sessionHours", player.PlayerStats.TotalMinutes / 60);
					gameEvent.AddParam("uniqueDays", player.PlayerStats.TotalUniqueDaysPlayed);
					gameEvent.AddParam("retentionDays", PlayerMetrics.CalculateRetentionDays());
					gameEvent.AddParam("userSupplyBalance", player.Currency.Supplies);
					gameEvent.AddParam("userGoldBalance", player.Currency.Premium);
					// The adjustment lets the caller count a purchase that is not yet in the
					// stats, e.g. 100 recorded plus 50 gives 150.
					gameEvent.AddParam("goldPurchased", player.PlayerStats.PremiumPurchased + premiumPurchasedAdjustment);
					gameEvent.AddParam("arenaLvl", player.PlayerRating.Arena);
					gameEvent.AddParam("userScore", player.PlayerRating.RatingValue);
					gameEvent.AddParam("userLevel", player.PlayerInfo.Level);
					gameEvent.AddParam("userXP", player.PlayerInfo.XP);
					// Clan membership is sent as the string "True" or "False".
					gameEvent.AddParam("clanMember", (player.Clan != null).ToString());
					if (player.Clan != null && player.ClanMemberInfo != null)
					{
						gameEvent.AddParam("clanMemberRank", player.ClanMemberInfo.MemberRank.ToString());
					}
				}
				if (GameDataManager.Instance != null)
				{
					gameEvent.AddParam("dataVersion", GameDataManager.Instance.DataVersion);
				}
				if (addCollection)
				{
					// AddCollection returns the event to use from here on, so the returned value
					// is kept.
					gameEvent = EventUtils.AddCollection(gameEvent);
				}
			}
			return gameEvent;
		}
	}
}
