/*
 * Holds a deck as an ordered list of owned cards, stored in a data object under "Id" and slots
 * "Card0" onward. Loading matches the stored ids against the player's owned cards. SetupDeck,
 * SwapCard and AddCard edit the list, and Save writes the current order back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PlayerIOClient;

public class Deck
{
    public string Id;

    private List<Card> _cards = new List<Card>();

    public Deck(List<Card> ownedCards, DatabaseObject deckData)
    {
        Id = deckData.GetString("Id");
        // Reads slots Card0 to Card7 and skips empty or missing ones, so the list closes up: ids
        // in Card0 and Card2 end up at positions 0 and 1.
        for (int i = 0; i < 8; ++i)
        {
            string cardId = deckData.GetString("Card" + i, string.Empty);
            if (!string.IsNullOrEmpty(cardId))
            {
                Card card = GetCard(ownedCards, cardId);
                if (card != null && card.CardDefinition != null)
                {
                    if (!_cards.Contains(card))
                    {
                        // Keeps only cards whose arena unlock names an arena; unknown ids, cards
                        // without a definition and repeats are dropped.
                        if (card.CardDefinition.ArenaUnlockDefinition != null && card.CardDefinition.ArenaUnlockDefinition.Arena != ArenaType.Undefined)
                        {
                            _cards.Add(card);
                        }
                    }
                }
            }
        }
    }

    public Deck()
    {
        Id = "Default";
    }

    public void Save(DatabaseObject deckData)
    {
        deckData.Set("Id", Id);

        List<Card> cardsTrimmed = new List<Card>();

        // Removes repeated cards and keeps the first of each, so the slots written run from Card0
        // to one less than the count.
        for (int i = 0; i < _cards.Count; ++i)
        {
            if (!cardsTrimmed.Contains(_cards[i]))
            {
                cardsTrimmed.Add(_cards[i]);
            }
        }

        _cards = cardsTrimmed;

        for (int i = 0; i < _cards.Count; ++i)
        {
            deckData.Set("Card" + i, _cards[i].Id);
        }
    }

    public int GetNumCards()
    {
        return _cards.Count;
    }

    public Card GetCard(int index)
    {
        return _cards[index];
    }

    public bool CardInUse(Card card)
    {
        return _cards.Contains(card);
    }

    public void SetupDeck(Card[] initialDeckSetup)
    {
        _cards.Clear();

        for (int i = 0; i < initialDeckSetup.Length; ++i)
        {
            _cards.Add(initialDeckSetup[i]);
        }
    }

    public void SwapCard(Card cardToRemove, Card cardToAdd)
    {
        int index = _cards.IndexOf(cardToRemove);

        // Replaces the card in place and keeps its slot; if cardToRemove is not in the deck,
        // nothing changes.
        if (index != -1)
        {
            _cards[index] = cardToAdd;
        }
    }

    public void AddCard(Card cardToAdd)
    {
        // Ignores the card once eight are held; SetupDeck has no such limit.
        if (_cards.Count < 8)
        {
            _cards.Add(cardToAdd);
        }
    }

    private Card GetCard(List<Card> cards, string cardId)
    {
        foreach (Card card in cards)
        {
            if (card.Id == cardId)
            {
                return card;
            }
        }

        return null;
    }

    public Card[] GetCards()
    {
        // Returns a copy, so changing the array leaves the deck unchanged.
        return _cards.ToArray();
    }
}
