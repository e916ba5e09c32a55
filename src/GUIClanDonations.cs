using System;
using System.Collections.Generic;

/// <summary>
/// The clan donations screen: the player's collected cards, one of which can be asked of the clan.
/// BuildCardList refreshes the list from the default player (the deck screen calls it on every
/// sync).
/// </summary>
public class GUIClanDonations : UIMappings
{
    private enum Lists
    {
        Cards,
    }

    public const string MappingCategory = "ClanDonations";

    public static GUIClanDonations Instance = null;

    private List<GUICard> _cards = new List<GUICard>();

    public GUIClanDonations()
    {
        AddValues(typeof(Lists), GetListCount);
        AddObjects(typeof(Lists), GetListEntry);
    }

    public static void RegisterUIMappings()
    {
        GUIClanDonations donations = new GUIClanDonations();
        donations.RegisterMappings(MappingCategory);
    }

    /// <summary>
    /// Lists every card the player owns, ordered by unlock arena and then rarity.
    /// </summary>
    public void BuildCardList()
    {
        _cards.Clear();
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player == null)
        {
            return;
        }

        for (int i = 0; i < player.NumOwnedCards; i++)
        {
            Card card = player.GetOwnedCard(i);
            if (card.CardDefinition != null)
            {
                GUICard guiCard = new GUICard();
                guiCard.Card = card;
                _cards.Add(guiCard);
            }
        }
        _cards.Sort(GUICardFilter.CompareArenaUnlock);
    }

    private float GetListCount(int list)
    {
        float count = 0f;
        switch ((Lists)list)
        {
        case Lists.Cards:
            count = _cards.Count;
            break;
        }
        return count;
    }

    private UIObjectInterface GetListEntry(int list, int index)
    {
        UIObjectInterface entry = null;
        switch ((Lists)list)
        {
        case Lists.Cards:
            if (index >= 0 && index < _cards.Count)
            {
                entry = _cards[index];
            }
            break;
        }
        return entry;
    }
}
