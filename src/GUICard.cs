using System;

/// <summary>
/// One card as the screens show it (deck slots, spare, locked and coming soon lists, arena and
/// battle history lists). Card is null for an empty deck slot, and every mapping then reads empty.
/// Select opens the card's information; Use puts a spare card into the deck: straight in when the
/// deck has a free slot, otherwise it becomes the use card and the next deck card used is swapped
/// out for it.
/// </summary>
public class GUICard : UIMappings
{
    private enum Labels
    {
        Id,
        Name,
        Cost,
        Level,
        Count,
        Arena,
    }

    private enum Values
    {
        UpgradeProgress,
    }

    private enum States
    {
        InDeck,
        CanUpgrade,
        HideRankAndCount,
        ComingSoon,
        Selected,
        UseCard,
    }

    private enum RarityStates
    {
        Rarity,
    }

    private enum Functions
    {
        Select,
        Use,
    }

    public const string MappingCategory = "Card";

    /// <summary>
    /// A deck never holds more cards than this.
    /// </summary>
    private const int MaxDeckCards = 8;

    private static readonly int _sCardNames = StringUID.GenerateUID("CardNames");
    private static readonly int _sRankFormat = StringUID.GenerateUID("RankFormat");
    private static readonly int _sCountFormat = StringUID.GenerateUID("Card_CountFormat");

    private Card _card;

    public GUICard()
    {
        AddLabels(typeof(Labels), GetLabel);
        AddValues(typeof(Values), GetValue);
        AddStates(typeof(States), GetBooleanStateTable<States>(), GetState);
        AddStates(typeof(RarityStates), new string[][] { Enum.GetNames(typeof(RarityDefinition.RarityType)) }, GetRarityState);
        AddFunctions(typeof(Functions), ExecuteFunction);
    }

    public static void RegisterUIMappings()
    {
        GUICard card = new GUICard();
        card.RegisterMappings(MappingCategory);
    }

    public Card Card
    {
        get { return _card; }
        set { _card = value; }
    }

    /// <summary>
    /// A card the player has not collected (level 0) shows neither rank nor copies.
    /// </summary>
    public bool HideRankAndCount
    {
        get { return Card == null || Card.Level <= 0; }
    }

    private EntityDefinition Definition
    {
        get { return (Card != null) ? Card.CardDefinition : null; }
    }

    private string GetLabel(int id)
    {
        string result = string.Empty;
        EntityDefinition definition = Definition;
        if (definition == null)
        {
            return result;
        }

        switch ((Labels)id)
        {
        case Labels.Id:
            result = Card.Id;
            break;
        case Labels.Name:
            result = Singleton<LocalisationManager>.Instance.GetTable(_sCardNames).GetString(StringUID.GenerateUID(Card.Id));
            break;
        case Labels.Cost:
            result = definition.CostDefinition.Cost.ToString();
            break;
        case Labels.Level:
            if (!HideRankAndCount)
            {
                result = GUIString.FormatString(_sRankFormat, Card.Level.ToString());
            }
            break;
        case Labels.Count:
            // Copies held out of the copies the next upgrade takes; only the copies at the top level.
            if (!HideRankAndCount)
            {
                int required = Card.CardsRequiredForUpgrade;
                result = (required > 0) ? GUIString.FormatString(_sCountFormat, Card.NumberOfCards.ToString(), required.ToString()) : Card.NumberOfCards.ToString();
            }
            break;
        case Labels.Arena:
            result = definition.ArenaUnlockDefinition.Arena.ToString();
            break;
        }
        return result;
    }

    private float GetValue(int id)
    {
        float result = 0f;
        switch ((Values)id)
        {
        case Values.UpgradeProgress:
            if (Card != null)
            {
                int required = Card.CardsRequiredForUpgrade;
                result = (required > 0) ? GUIHelper.ClampNormalisedAnimation((float)Card.NumberOfCards / required) : 1f;
            }
            break;
        }
        return result;
    }

    private string GetState(int id)
    {
        bool enabled = false;
        GUIPlayerDeck deckScreen = GUIPlayerDeck.Instance;
        switch ((States)id)
        {
        case States.InDeck:
            {
                Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
                enabled = Card != null && player != null && player.CurrentDeck != null && player.CurrentDeck.CardInUse(Card);
            }
            break;
        case States.CanUpgrade:
            enabled = Card != null && Card.CanUpgrade;
            break;
        case States.HideRankAndCount:
            enabled = HideRankAndCount;
            break;
        case States.ComingSoon:
            enabled = Definition != null && Definition.IsTimeLocked;
            break;
        case States.Selected:
            enabled = deckScreen != null && deckScreen.SelectedCard == this;
            break;
        case States.UseCard:
            enabled = deckScreen != null && deckScreen.UseCard == this;
            break;
        }
        return enabled ? "Enabled" : "Disabled";
    }

    private string GetRarityState(int id)
    {
        string result = string.Empty;
        EntityDefinition definition = Definition;
        if (definition != null && definition.RarityDefinition != null)
        {
            result = definition.RarityDefinition.Rarity.ToString();
        }
        return result;
    }

    private void ExecuteFunction(int id)
    {
        if (Card == null)
        {
            return;
        }

        switch ((Functions)id)
        {
        case Functions.Select:
            Select();
            break;
        case Functions.Use:
            Use();
            break;
        }
    }

    /// <summary>
    /// Makes this the deck screen's selected card and builds its information, at level 1 for a
    /// card not collected yet.
    /// </summary>
    private void Select()
    {
        if (GUIPlayerDeck.Instance != null)
        {
            GUIPlayerDeck.Instance.SelectedCard = this;
        }
        if (GUICardInformationViewer.Instance != null)
        {
            GUICardInformationViewer.Instance.SelectCard(this, Math.Max(Card.Level, 1));
        }
    }

    /// <summary>
    /// Used on a deck card while a use card is waiting, swaps the two. Used on an owned card that
    /// is not in the deck, adds it when the deck has room and otherwise makes it the use card.
    /// A change of the deck is saved and the deck screen synced.
    /// </summary>
    private void Use()
    {
        GUIPlayerDeck deckScreen = GUIPlayerDeck.Instance;
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (deckScreen == null || player == null || player.CurrentDeck == null)
        {
            return;
        }

        Deck deck = player.CurrentDeck;
        bool changed = false;
        if (deck.CardInUse(Card))
        {
            if (deckScreen.UseCard != null && deckScreen.UseCard.Card != null)
            {
                deck.SwapCard(Card, deckScreen.UseCard.Card);
                deckScreen.UseCard = null;
                changed = true;
            }
        }
        else if (player.GetOwnedCard(Card.Id) == Card)
        {
            if (deck.GetNumCards() < MaxDeckCards)
            {
                deck.AddCard(Card);
                deckScreen.UseCard = null;
                changed = true;
            }
            else
            {
                deckScreen.UseCard = this;
            }
        }

        if (changed)
        {
            player.RequestSave();
            deckScreen.SyncCards(player);
        }
    }
}
