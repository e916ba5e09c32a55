/// <summary>
/// Class that defines the GUI filters implemented both for the deck editing and shop GUI screens
/// </summary>
public class GUICardFilter
{
	public enum FilterType : int 
	{ 
		CompareArenaUnlock,
		CompareCost,
		CompareRarity,
	}

	public GUICardFilter ()
	{
	}

	#region Comparison tests

	/// <summary>
	/// Compares the cost.
	/// </summary>
	/// <returns>
	/// The difference in cost
	/// </returns>
	/// <param name='x'>
	/// The first GUICard
	/// </param>
	/// <param name='y'>
	/// The second GUICard
	/// </param>
	public static int CompareCost(GUICard x, GUICard y)
	{		
		return x.Card.CardDefinition.CostDefinition.Cost.CompareTo(y.Card.CardDefinition.CostDefinition.Cost);
	}
	
	/// <summary>
	/// Compares the deck screen sort order.
	/// </summary>
	/// <returns>
	/// The difference in deck screen sort order
	/// </returns>
	/// <param name='x'>
	/// The first GUICard
	/// </param>
	/// <param name='y'>
	/// The second GUICard
	/// </param>
	public static int CompareDeckOrder(GUICard x, GUICard y)
	{
		return x.Card.CardDefinition.GUIDisplayDefinition.DeckScreenSortOrder.CompareTo(y.Card.CardDefinition.GUIDisplayDefinition.DeckScreenSortOrder);
	}
	/// <summary>
	/// Compares the unlock arena, then the rarity.
	/// </summary>
	/// <returns>
	/// The difference in unlock arena, or in rarity if the arenas match
	/// </returns>
	/// <param name='x'>
	/// The first GUICard
	/// </param>
	/// <param name='y'>
	/// The second GUICard
	/// </param>
	public static int CompareArenaUnlock(GUICard x, GUICard y)
	{
		// Arena is compared first. Rarity is used only to break ties within the same arena, so
		// cards from earlier arenas come first and are ordered by rarity inside each arena.
		if (x.Card.CardDefinition.ArenaUnlockDefinition.Arena != y.Card.CardDefinition.ArenaUnlockDefinition.Arena)
		{
			return x.Card.CardDefinition.ArenaUnlockDefinition.Arena.CompareTo(y.Card.CardDefinition.ArenaUnlockDefinition.Arena);
		}
		else
		{
			return CompareRarity(x, y);
		}
	}
	
	/// <summary>
	/// Compares the rarity.
	/// </summary>
	/// <returns>
	/// The difference in rarity
	/// </returns>
	/// <param name='x'>
	/// The first GUICard
	/// </param>
	/// <param name='y'>
	/// The second GUICard
	/// </param>
	public static int CompareRarity(GUICard x, GUICard y)
	{
		// Cards of equal rarity return 0 and keep no defined relative order.
		return x.Card.CardDefinition.RarityDefinition.Rarity.CompareTo(y.Card.CardDefinition.RarityDefinition.Rarity);
	}
	
	/// <summary>
	/// Compares the release date.
	/// </summary>
	/// <returns>
	/// The difference in release date
	/// </returns>
	/// <param name='x'>
	/// The first GUICard
	/// </param>
	/// <param name='y'>
	/// The second GUICard
	/// </param>
	public static int CompareReleaseDate(GUICard x, GUICard y)
	{
		ReleaseDateDefinition releaseDateA = x.Card.CardDefinition.ReleaseDateDefinition;
		ReleaseDateDefinition releaseDateB = y.Card.CardDefinition.ReleaseDateDefinition;

		// Earlier release dates sort first.
		return releaseDateA.ReleaseDate.CompareTo(releaseDateB.ReleaseDate);
	}

	#endregion
}
