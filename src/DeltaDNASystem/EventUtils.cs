using System.Collections.Generic;
using System.Text;
using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Adds the player's cards to events. Cards are listed as "id:level", comma separated.
	/// </summary>
	public static class EventUtils
	{
		/// <summary>
		/// Adds the default player's collection (cardsOwned, collection) when the player is ready.
		/// </summary>
		public static GameEvent AddCollection(GameEvent gameEvent)
		{
			Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
			if (player != null && player.Ready)
			{
				gameEvent.AddParam("cardsOwned", player.NumOwnedCards);
				gameEvent.AddParam("collection", CardList(player.OwnedCards));
			}
			return gameEvent;
		}

		/// <summary>
		/// Adds the default player's deck (userDeck) and, when given and ready, the opponent's
		/// (opponentDeck).
		/// </summary>
		public static GameEvent AddDeck(GameEvent gameEvent, Player opponent)
		{
			Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
			if (player != null && player.Ready)
			{
				gameEvent.AddParam("userDeck", CardList(player.CurrentDeck.GetCards()));
			}
			if (opponent != null && opponent.Ready)
			{
				gameEvent.AddParam("opponentDeck", CardList(opponent.CurrentDeck.GetCards()));
			}
			return gameEvent;
		}

		private static string CardList(IEnumerable<Card> cards)
		{
			StringBuilder builder = new StringBuilder();
			foreach (Card card in cards)
			{
				if (builder.Length > 0)
				{
					builder.Append(',');
				}
				builder.Append(card.Id).Append(':').Append(card.Level);
			}
			return builder.ToString();
		}
	}
}
