using System.Collections.Generic;

/// <summary>
/// The special offers screen: the active offer's texts and timer, and the items on offer (the
/// active one, then the seasonal ones, then the card promotions), taken from the player's offer
/// data each time the screen is read, so a change made without RefreshItems (DebugClearActive)
/// shows too.
/// </summary>
public class GUISpecialOffersManager : UIMappings
{
    public const string MappingCategory = "SpecialOffersManager";

    private static GUISpecialOffersManager _instance = null;

    private SpecialOffersItem _activeItem = null;
    private List<SpecialOffersItem> _items = new List<SpecialOffersItem>();

    private enum Labels
    {
        ActiveOfferTitle,
        ActiveOfferDescription,
        ActiveOfferReward,
        ActiveOfferUpsell,
        ActiveOfferTimer
    }

    private enum Values
    {
        Items
    }

    private enum States
    {
        HasActiveOffer
    }

    public GUISpecialOffersManager()
    {
        AddLabels(typeof(Labels), GetLabel, null);
        AddValues(typeof(Values), GetValue, null);
        AddStates(typeof(States), GetBooleanStateTable<States>(), GetState);
    }

    /// <summary>
    /// Created on first use, so the offers manager can refresh the screen at any time.
    /// </summary>
    public static GUISpecialOffersManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GUISpecialOffersManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Registers the live instance's mappings.
    /// </summary>
    public static void RegisterUIMappings()
    {
        Instance.RegisterMappings(MappingCategory);
    }

    public void RefreshItems()
    {
        _items.Clear();
        _activeItem = null;

        SpecialOffersPlayerData playerData = Singleton<SpecialOffersManager>.Instance.PlayerData;
        if (playerData != null)
        {
            _activeItem = playerData.ActiveItem;
            if (_activeItem != null)
            {
                _items.Add(_activeItem);
            }
            if (playerData.SeasonalItems != null)
            {
                _items.AddRange(playerData.SeasonalItems);
            }
            if (playerData.CardItems != null)
            {
                _items.AddRange(playerData.CardItems);
            }
        }
    }

    private string GetLabel(int label)
    {
        RefreshItems();
        string text = string.Empty;
        if (_activeItem == null)
        {
            return text;
        }

        LocalisationTable table = _activeItem.Group.StringTable;
        switch ((Labels)label)
        {
            case Labels.ActiveOfferTitle:
                text = GetTableString(table, _activeItem.TitleString);
                break;
            case Labels.ActiveOfferDescription:
                text = GetTableString(table, _activeItem.DescriptionString);
                break;
            case Labels.ActiveOfferReward:
                text = GetTableString(_activeItem.Reward1StringTable, _activeItem.Reward1String);
                break;
            case Labels.ActiveOfferUpsell:
                // Sold out once bought; seasonal offers never are.
                text = GetTableString(table, Singleton<SpecialOffersManager>.Instance.HasBeenPurchased(_activeItem) ? _activeItem.UpsellSoldOutString : _activeItem.UpsellString);
                break;
            case Labels.ActiveOfferTimer:
                {
                    // Empty once the offer has run out.
                    long seconds = (long)Singleton<SpecialOffersManager>.Instance.CurrentOfferTimeRemaining;
                    if (seconds > 0)
                    {
                        text = string.Format(GetTableString(table, _activeItem.Group.TimerString), GUIString.GetFormattedTime(seconds));
                    }
                    break;
                }
        }

        return text;
    }

    private float GetValue(int value)
    {
        RefreshItems();
        switch ((Values)value)
        {
            case Values.Items:
                return _items.Count;
        }
        return 0.0f;
    }

    private string GetState(int state)
    {
        RefreshItems();
        switch ((States)state)
        {
            case States.HasActiveOffer:
                return _activeItem != null ? "Enabled" : "Disabled";
        }
        return "Disabled";
    }

    private static string GetTableString(LocalisationTable table, int id)
    {
        return table == null ? string.Empty : table.GetString(id);
    }
}
