using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Binds the player's deck, spare, locked and coming soon card lists to the UI. Data is rebuilt by
/// SyncCards and then read through the mapping callbacks.
/// </summary>
public class GUIPlayerDeck : UIMappings
{
	/// <summary>
	/// Value names that are mapped to functions.
	/// </summary> 
	enum Functions
	{
		ResetDeck,
		ToggleFilterFunction,
	}

	/// <summary>
	/// Value names that are mapped to labels.
	/// </summary> 
	enum Labels
	{
		AverageCost,
		CollectedCards,
	}

	/// <summary>
	/// Names of lists that are mapped to objects.
	/// </summary> 
	enum Lists
	{
		Deck,
		AvailableCards,
		LockedCards,
		ComingSoonCards,
		UseCard,
		SelectedCard,
	}
	
	/// <summary>
	/// Names of values that are mapped to states.
	/// </summary> 
	enum States
	{
		CardSelected,
		SelectedCardWorldModel,
		UseCardSelected,
		HasComingSoonCards,
	}

	enum FilterStates
	{
		FilterFunction,
	}

	/// <summary>
	/// The constructor. Adds all the value mappings to the inspector.
	/// </summary>
	public GUIPlayerDeck() : base()
	{
		AddLabels(typeof(Labels), GetLabel);
		AddValues(typeof(Lists), GetListCount);
		AddStates(typeof(States), GetBooleanStateTable<States>(), GetCardState);
		// The filter state takes its possible values from the FilterType names, so adding a filter
		// type also adds a UI state.
		AddStates(typeof(FilterStates), new string[][] { Enum.GetNames(typeof(GUICardFilter.FilterType)) }, GetFilterState);
		AddObjects(typeof(Lists), GetListEntry);
		AddFunctions(typeof(Functions), ExecuteDeckFunction);
	}

	public List<GUICard> ComingSoonCards { get { return _comingSoonCards; } }
	public int TotalNumCards { get { return _totalNumCards; } }

	public static GUIPlayerDeck Instance = null;

	public const string MappingCategory = "PlayerDeck";

	static public readonly int _DeckCountFormat = StringUID.GenerateUID("Deck_OutOfFormat");
	static public readonly int _AverageCPFormat = StringUID.GenerateUID("Deck_AverageCPFormat");

	/// <summary>
	/// Registers the value mappings for this object with ui inspector system.
	/// </summary>
	static public void RegisterUIMappings()
	{
		var instance = new GUIPlayerDeck();
		instance.RegisterMappings(MappingCategory);
	}

	/// <summary>
	/// Update the coming soon cards data in the case that there are coming soon cards that are now available,
	/// so we can show them in the available cards list.
	/// </summary>
	public void UpdateComingSoonCards()
	{
		// Only a card whose time lock has lifted triggers a full resync. If every coming soon card
		// is still locked, nothing is rebuilt.
		bool resyncNeeded = false;
		foreach (GUICard card in _comingSoonCards)
		{
			if (card.Card.CardDefinition.IsTimeLocked == false)
			{
				resyncNeeded = true;
				break;
			}
		}

		if (resyncNeeded)
		{
			SyncCards();
		}
	}

	//**************************************************
	//** Inspector mappings
	//**************************************************

	/// <summary>
	/// Gets the string value for the given value name.
	/// </summary>
	/// <param name="id">State.</param>
	string GetFilterState(int id)
	{
		string state = string.Empty;
		FilterStates value = (FilterStates)id;
		switch (value)
		{
		case FilterStates.FilterFunction:
			GUICardFilter.FilterType filterType = (GUICardFilter.FilterType)Singleton<PlayerManager>.Instance.DefaultPlayer.OptionsData.PreferredCardFilter;
			state = filterType.ToString();
			break;
		}
		return state;
	}

	/// <summary>
	/// Gets the string value for the given value name.
	/// </summary>
	/// <param name="label">Label id.</param>
	string GetLabel(int label)
	{
		string text = string.Empty;
		Labels labelId = (Labels)label;
		switch (labelId)
		{
		case Labels.AverageCost:
			FixedFloat averageCost = FixedFloat.Zero;
			for (int i = 0; i < PlayersDeck.Length; i++)
			{
				if (PlayersDeck[i].Card != null && PlayersDeck[i].Card.CardDefinition != null)
				{
					averageCost+= FixedFloat.FromIntValue(PlayersDeck[i].Card.CardDefinition.CostDefinition.Cost);
				}
			}
			// Divides by the deck size, not by the number of slots holding a card. If _numCards is
			// zero this divides by zero, so the label is only meaningful once a deck has been
			// synced.
			averageCost = averageCost/FixedFloat.FromIntValue(_numCards);
			text = GUIString.FormatString(_AverageCPFormat, averageCost.ToString("N1"));
			break;
		case Labels.CollectedCards:
			Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
			text = GUIString.FormatString(_DeckCountFormat, player.NumOwnedCards.ToString(), _totalNumCards.ToString());
			break;
		}
		return text;
	}

	/// <summary>
	/// Gets the string value for the given state id.
	/// </summary>
	/// <param name="state">State.</param>
	string GetCardState(int state)
	{
		string stateValue = string.Empty;
		States value = (States)state;
		switch (value)
		{
		case States.CardSelected:
			stateValue = (SelectedCard == null) ? "Disabled" : "Enabled";
			break;
		case States.SelectedCardWorldModel:
			if (GameState.Current == GameState.Instance<GameState_DeckManagement>())
			{
				stateValue = Singleton<BattleEnvironmentManager>.Instance.ViewingHome ? "Enabled" : "Disabled";
			}
			else
			{
				stateValue = "Disabled";
			}
			break;
		case States.UseCardSelected:
			stateValue = (UseCard == null) ? "Disabled" : "Enabled";
			break;
		case States.HasComingSoonCards:
			stateValue = (_comingSoonCards.Count > 0) ? "Enabled" : "Disabled";
			break;
		}
		return stateValue;
	}


	/// <summary>
	/// Returns the number of items in a list.
	/// </summary>
	/// <param name="list"></param>
	/// <returns></returns>
	float GetListCount(int list)
	{
		float count = 0.0f;
		switch ((Lists)list)
		{
		case Lists.AvailableCards: count = UnusedCards.Count; break;
		case Lists.LockedCards: count = LockedCards.Count; break;
		case Lists.ComingSoonCards: count = _comingSoonCards.Count; break;
		// The deck list always reports eight slots, matching the fixed PlayersDeck array. Slots
		// past _numCards hold null cards, and GetListEntry returns null for them.
		case Lists.Deck: count = 8; break;			// Playerdeck
		case Lists.UseCard: count = 1; break;
		case Lists.SelectedCard: count = 1; break;
		}
		return count;
	}

	/// <summary>
	/// Gets the object at a specified index of a given list.
	/// </summary>
	/// <param name="list"></param>
	/// <param name="index"></param>
	/// <returns></returns>
	UIObjectInterface GetListEntry(int list, int index)
	{
		UIObjectInterface entry = null;
		switch ((Lists)list)
		{
		case Lists.AvailableCards:
			if (index >= 0 && index < UnusedCards.Count) return UnusedCards[index];
			break;
		case Lists.LockedCards:
			if (index >= 0 && index < LockedCards.Count) return LockedCards[index];
			break;
		case Lists.ComingSoonCards:
			if (index >= 0 && index < _comingSoonCards.Count) return _comingSoonCards[index];
			break;
		case Lists.Deck:
			// Bounded by _numCards rather than the array length, so unfilled slots read as empty
			// entries.
			if (index >= 0 && index < _numCards) return PlayersDeck[index];
			break;
		case Lists.UseCard:
			if (index >= 0 && index < 1) return UseCard;	// hard-coded max num entries in this list, which is just one
			break;
		case Lists.SelectedCard:
			if (index >= 0 && index < 1) return SelectedCard;	// hard-coded max num entries in this list, which is just one
			break;
		}
		return entry;
	}

	//**************************************************
	//** Syncronising data with player
	//**************************************************

	/// <summary>
	/// Sync our list of cards with the database, for the current player.
	/// </summary>
	public void SyncCards()
	{
		SyncCards(Singleton<PlayerManager>.Instance.DefaultPlayer);
	}

	/// <summary>
	/// Sync our list of cards with the database.
	/// </summary>
	public void SyncCards(Player player)
	{
		Deck deck = player.CurrentDeck;
		EntityDefinition selectedCard = null;
		EntityDefinition useCard = null;

		// Don't Store the selected card if the arena unlock is -1
		if (SelectedCard != null)
		{
			// A selected card whose arena unlock is -1 is dropped rather than restored after the
			// sync.
			if (SelectedCard.Card != null && SelectedCard.Card.CardDefinition.ArenaUnlockDefinition.Arena != ArenaType.Undefined)
			{
				selectedCard = SelectedCard.Card.CardDefinition;
			}
			else
			{
				SelectedCard = null;
			}
		}
		
		if (UseCard != null)
		{
			useCard = UseCard.Card.CardDefinition;
		}

		// The loop below writes PlayersDeck by index, so a deck with more than eight cards would
		// run past the eight slots.
		_numCards = deck.GetNumCards();

		// Go through every card of deck
		for (int i = 0; i < deck.GetNumCards(); ++i)
		{
			PlayersDeck[i].Card = deck.GetCard(i);
		}

		for (int i = deck.GetNumCards(); i < 8; ++i)
		{
			// clear the rest of the list
			PlayersDeck[i].Card = null;
		}
		
		// Sync our unused cards list with the player.
		
		int numOwnedCards = player.NumOwnedCards;
		// Make sure we have the correct number of cards in our unused array
		while (UnusedCards.Count < numOwnedCards - deck.GetNumCards())
		{
			UnusedCards.Add(new GUICard());
		}
		while (UnusedCards.Count > numOwnedCards - deck.GetNumCards())
		{
			UnusedCards.RemoveAt(UnusedCards.Count - 1);
		}

		int currentIndex = 0;
		List<EntityDefinition> ownedCards = new List<EntityDefinition>();
		// Go through every card that the player owns
		for (int i = 0; i < numOwnedCards; ++i)
		{
			// If the card is not in the deck, add to our GUICards list
			Card card = player.GetOwnedCard(i);
			ownedCards.Add(card.CardDefinition);
			if (deck.CardInUse(card) == false)
			{
				UnusedCards[currentIndex].Card = card;
				currentIndex++;
			}
		}

		LockedCards.Clear();
		_comingSoonCards.Clear();
		_totalNumCards = 0;
		// Sort through all cards to check if there are any that aren't in our cards list, but are arena unlockable.
		// How to check if the card is unlockable: check the arena unlock value, make sure it isn't set to -1
		for (int i = 0; i < GameData<GameData_Cards>.Instance.NumCards; i++)
		{
			EntityDefinition card = GameData<GameData_Cards>.Instance.GetCard(i);
			// A time-locked card the player does not own goes to coming soon and is not counted in
			// _totalNumCards. A time-locked card that is owned falls through to the later
			// branches.
			if (ownedCards.Contains(card) == false && card.IsTimeLocked == true)
			{
				// Placeholder card with level 0, used only for display.
				GUICard guiCard = new GUICard();
				guiCard.Card = new Card(card.Id, 0);
				_comingSoonCards.Add(guiCard);
			}
			else if (card.ArenaUnlockDefinition.Arena != ArenaType.Undefined)
			{
				// Counts every arena-unlockable card, owned or not. Owned cards with no arena
				// unlock are counted in the last branch, so the total covers everything
				// collectable.
				_totalNumCards++;
				if (ownedCards.Contains(card) == false)
				{
					GUICard guiCard = new GUICard();
					guiCard.Card = new Card(card.Id, 0);
					LockedCards.Add(guiCard);
				}
			}
			else if (ownedCards.Contains(card))
			{
				// do this for the cards that the player has unlocked, but is no longer arena locked
				_totalNumCards++;
			}
		}
	
		// Sorting runs before the selections are restored, so GetGUICard finds the card objects in
		// their final lists.
		SortCards();
		SortComingSoonCards();
		LockedCards.Sort(GUICardFilter.CompareArenaUnlock);

		GUIArenaManager.Instance.SyncArenas();
		GUIClanDonations.Instance.BuildCardList();

		// Now we re-set the use card and selected card
		if (useCard != null)
		{
			GUICard card = GetGUICard(useCard);
			if (card != null)
			{
				UseCard = card;
			}
		}

		//Re-set selected card
		if (selectedCard != null)
		{
			GUICard card = GetGUICard(selectedCard);
			if (card != null)
			{
				SelectedCard = card;
			}
		}

		// Falls back to the first deck slot, so a non-empty deck always ends up with a selection.
		if (SelectedCard == null && _numCards > 0)
		{
			SelectedCard = PlayersDeck[0];
		}
	}

	/// <summary>
	/// Sorts the unused cards.
	/// </summary>
	private void SortCards()
	{
		// Sort our unused cards
		int preferredFilterValue = Singleton<PlayerManager>.Instance.DefaultPlayer.OptionsData.PreferredCardFilter;
		// An unknown filter value leaves the spare list in its current order.
		switch ((GUICardFilter.FilterType)preferredFilterValue)
		{
		case GUICardFilter.FilterType.CompareArenaUnlock:
			UnusedCards.Sort(GUICardFilter.CompareArenaUnlock);
			break;
		case GUICardFilter.FilterType.CompareCost:
			UnusedCards.Sort(GUICardFilter.CompareCost);
			break;
		case GUICardFilter.FilterType.CompareRarity:
			UnusedCards.Sort(GUICardFilter.CompareRarity);
			break;
		default:
			break;
		}
	}

	private void SortComingSoonCards()
	{
		// Sort our coming soon cards
		ComingSoonCards.Sort(GUICardFilter.CompareReleaseDate);
	}

	/// <summary>
	/// Returns the GUICard in our cards list that contains the cardDefinition, or null if none found.
	/// </summary>
	/// <returns>The GUI card.</returns>
	/// <param name="cardDefinition">Card definition.</param>
	private GUICard GetGUICard(EntityDefinition cardDefinition)
	{
		// Go through every card of our player's current deck
		for (int i = 0; i < _numCards; ++i)
		{
			// If the card is not null, check to see if it is the entity def we're looking for
			if (PlayersDeck[i].Card != null && PlayersDeck[i].Card.CardDefinition == cardDefinition)
			{
				return PlayersDeck[i];
			}
		}

		// Go through every card in our unused array
		for (int i = 0; i < UnusedCards.Count; i++)
		{
			if (UnusedCards[i].Card.CardDefinition == cardDefinition)
			{
				return UnusedCards[i];
			}
		}

		// Go through every card in our locked array
		for (int i = 0; i < LockedCards.Count; i++)
		{
			if (LockedCards[i].Card.CardDefinition == cardDefinition)
			{
				return LockedCards[i];
			}
		}

		// Go through every card in our coming soon array
		for (int i = 0; i < _comingSoonCards.Count; i++)
		{
			if (_comingSoonCards[i].Card.CardDefinition == cardDefinition)
			{
				return _comingSoonCards[i];
			}
		}
		
		return null;
	}

	//**************************************************
	//** Execute a function based of an id
	//**************************************************

	public GUICard[] GetCardsForArena(int arena)
	{
		// For this arena, find all cards that ARE unlockable by this level.
		List<GUICard> foundCards = new List<GUICard>();

		// Walks downward from the given arena, gathering its cards. It keeps stepping down through
		// each lower arena that is not available, and stops once it reaches an available arena or
		// goes below 1. Entries can be null if GetGUICard finds no match.
		do
		{
			for (int i = 0; i < GameData<GameData_Cards>.Instance.NumCards; i++)
			{
				EntityDefinition card = GameData<GameData_Cards>.Instance.GetCard(i);
				if (card.ArenaUnlockDefinition != null && card.ArenaUnlockDefinition.Arena == arena)
				{
					foundCards.Add( GetGUICard(card) );
				}
			}
			arena--;
		} while (arena >= 1 && GameData<GameData_Arena>.Instance.GetArenaByLevel(arena).Available == false);

		return foundCards.ToArray();
	}

	/// <summary>
	/// Execute the given function
	/// </summary>
	/// <param name="function">Function.</param>
	void ExecuteDeckFunction(int function)
	{
		switch ((Functions)function)
		{
		case Functions.ResetDeck:
			Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
			player.ResetCardsAndDecks();
			break;
		case Functions.ToggleFilterFunction:
			string[] strings = Enum.GetNames(typeof(GUICardFilter.FilterType));
			int currentValue = Singleton<PlayerManager>.Instance.DefaultPlayer.OptionsData.PreferredCardFilter;
			// Cycles through the filter types and wraps back to 0 after the last one.
			currentValue++;
			if (currentValue >= strings.Length) currentValue = 0;
			Singleton<PlayerManager>.Instance.DefaultPlayer.OptionsData.PreferredCardFilter = currentValue;
			
			// Only the spare list is resorted; locked and coming soon cards keep their own fixed
			// orders.
			SortCards();
			break;
		}
	}
	
	//**************************************************
	//** Member variables
	//**************************************************
	public GUICard UseCard = null;
	public GUICard SelectedCard = null;

	List<GUICard> UnusedCards = new List<GUICard>();
	List<GUICard> LockedCards = new List<GUICard>();
	List<GUICard> _comingSoonCards = new List<GUICard>();
	GUICard[] PlayersDeck = new GUICard[] {new GUICard(), new GUICard(), new GUICard(), new GUICard(), new GUICard(), new GUICard(), new GUICard(), new GUICard()};

	int _numCards = 0;
	int _totalNumCards = 0;
}
