using DeltaDNA;
using System.Collections.Generic;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the open crate event.
	/// </summary>
	public class OpenCrateEvent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public OpenCrateEvent() {}

		/// <summary>
		/// Sends the open crate event.
		/// </summary>
		/// <param name="crateId">Crate identifier.</param>
		/// <param name="rewards">Rewards.</param>
		public static void Send(string crateId, List<CrateReward> rewards)
		{
			int commonCards = 0;
			int rareCards = 0;
			int epicCards = 0;
			// Card counts are added up by rarity, e.g. two Common rewards of 3 and 2 cards give
			// commonLooted 5.
			foreach (CrateReward cr in rewards)
			{
				// Rewards with no card are skipped.
				if (cr.Card != null)
				{
					// Rarities other than Common, Rare and Epic are not counted in any total.
					switch (cr.Card.CardDefinition.RarityDefinition.Rarity)
					{
						case RarityDefinition.RarityType.Common:
							commonCards += cr.Card.NumberOfCards;
							break;
						case RarityDefinition.RarityType.Rare:
							rareCards += cr.Card.NumberOfCards;
							break;
						case RarityDefinition.RarityType.Epic:
							epicCards += cr.Card.NumberOfCards;
							break;
					}
				}
			}
			SendEvent(crateId, commonCards, rareCards, epicCards);
		}

		/// <summary>
		/// Sends the event.
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="commonCards">Common cards.</param>
		/// <param name="rareCards">Rare cards.</param>
		/// <param name="epicCards">Epic cards.</param>
		private static void SendEvent(string productId, int commonCards, int rareCards, int epicCards)
		{
			GameEvent gameEvent = GenericEvent.Generate("openCrate");
			gameEvent.AddParam("productID", productId);
			gameEvent.AddParam("commonLooted", commonCards);
			gameEvent.AddParam("rareLooted", rareCards);
			gameEvent.AddParam("epicLooted", epicCards);
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
