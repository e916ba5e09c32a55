using System;
using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// The player's special offer state: the active offer and when it ends, the unlocked items, the
/// seasonal and card promotion items currently offered and the purchase counts of offers that are
/// bought again each time they come round. Saved with the player; items are stored by group and
/// item id and looked up again in the SpecialOffers table on load.
/// </summary>
public class SpecialOffersPlayerData
{
    private HashSet<string> _unlockedItems = new HashSet<string>();
    private Dictionary<string, int> _dynamicPurchases = new Dictionary<string, int>();
    private SpecialOffersItem _activeItem;
    private DateTime _activeEnd;
    private string _activePromotionalSeason;
    private List<SpecialOffersItem> _seasonalItems;
    private List<SpecialOffersItem> _cardItems;
    private SpecialOffersItem _lastUnlockedItem;

    public SpecialOffersPlayerData()
    {
        _activeEnd = DateTime.MinValue;
        _activePromotionalSeason = string.Empty;
    }

    #region Accessors

    public SpecialOffersItem ActiveItem
    {
        get { return _activeItem; }
        set { _activeItem = value; }
    }

    public DateTime ActiveEnd
    {
        get { return _activeEnd; }
        set { _activeEnd = value; }
    }

    /// <summary>
    /// Season the SeasonalItems were found for.
    /// </summary>
    public string ActivePromotionalSeason
    {
        get { return _activePromotionalSeason; }
        set { _activePromotionalSeason = value; }
    }

    /// <summary>
    /// Null until the offers of a season are found.
    /// </summary>
    public List<SpecialOffersItem> SeasonalItems
    {
        get { return _seasonalItems; }
        set { _seasonalItems = value; }
    }

    public List<SpecialOffersItem> CardItems
    {
        get { return _cardItems; }
        set { _cardItems = value; }
    }

    /// <summary>
    /// The item most recently unlocked, or null.
    /// </summary>
    public SpecialOffersItem LastUnlockedItem
    {
        get { return _lastUnlockedItem; }
    }

    #endregion

    #region Public

    public void UnlockItem(SpecialOffersItem item)
    {
        if (item != null && _unlockedItems.Add(ItemKey(item)))
        {
            _lastUnlockedItem = item;
        }
    }

    /// <summary>
    /// Items with a purchase count (timed crate offers, card promotions) count as purchased once
    /// bought in their current round; the others once their IAP has been bought.
    /// </summary>
    public bool HasBeenPurchased(SpecialOffersItem item)
    {
        int count;
        if (_dynamicPurchases.TryGetValue(ItemKey(item), out count))
        {
            return count > 0;
        }

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        return player != null && !string.IsNullOrEmpty(item.IAPId) && player.Purchases.HasPurchasedIAP(item.IAPId);
    }

    public void SetDynamicPurchased(SpecialOffersItem item, int count)
    {
        _dynamicPurchases[ItemKey(item)] = count;
    }

    /// <summary>
    /// The group's items that are initially available or unlocked, and not purchased.
    /// </summary>
    public List<SpecialOffersItem> GetAvailableButNotPurchased(SpecialOffersGroup group)
    {
        List<SpecialOffersItem> result = new List<SpecialOffersItem>();
        foreach (SpecialOffersItem item in group.Items)
        {
            if ((item.InitiallyAvailable || _unlockedItems.Contains(ItemKey(item))) && !HasBeenPurchased(item))
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Locking forgets every unlock; unlocking unlocks every item of every group.
    /// </summary>
    public void DebugLockAll(bool lockAll)
    {
        _unlockedItems.Clear();
        _lastUnlockedItem = null;

        if (!lockAll)
        {
            GameData_SpecialOffers offers = GameData<GameData_SpecialOffers>.Instance;
            for (int group = 0; group < offers.NumGroups; group++)
            {
                foreach (SpecialOffersItem item in offers.GetGroup(group).Items)
                {
                    _unlockedItems.Add(ItemKey(item));
                }
            }
        }
    }

    #endregion

    #region Load / Save

    public void Save(DatabaseObject data)
    {
        if (ActiveItem != null)
        {
            data.Set("ActiveItem", ItemKey(ActiveItem));
        }
        else
        {
            data.Remove("ActiveItem");
        }
        data.Set("ActiveEnd", ActiveEnd);
        data.Set("ActivePromotionalSeason", ActivePromotionalSeason == null ? string.Empty : ActivePromotionalSeason);

        SaveItems(data, "SeasonalItems", SeasonalItems);
        SaveItems(data, "CardItems", CardItems);

        DatabaseArray unlocked = new DatabaseArray();
        foreach (string key in _unlockedItems)
        {
            unlocked.Add(key);
        }
        data.Set("UnlockedItems", unlocked);

        if (LastUnlockedItem != null)
        {
            data.Set("LastUnlockedItem", ItemKey(LastUnlockedItem));
        }
        else
        {
            data.Remove("LastUnlockedItem");
        }

        DatabaseObject purchases = new DatabaseObject();
        foreach (KeyValuePair<string, int> pair in _dynamicPurchases)
        {
            purchases.Set(pair.Key, pair.Value);
        }
        data.Set("DynamicPurchases", purchases);
    }

    /// <summary>
    /// Items no longer in the SpecialOffers table are dropped.
    /// </summary>
    public void Load(DatabaseObject data)
    {
        ActiveItem = data.Contains("ActiveItem") ? FindItem(data.GetString("ActiveItem")) : null;
        ActiveEnd = data.Contains("ActiveEnd") ? data.GetDateTime("ActiveEnd") : DateTime.MinValue;
        ActivePromotionalSeason = data.GetString("ActivePromotionalSeason", string.Empty);

        SeasonalItems = LoadItems(data, "SeasonalItems");
        CardItems = LoadItems(data, "CardItems");

        _unlockedItems.Clear();
        if (data.Contains("UnlockedItems"))
        {
            DatabaseArray unlocked = data.GetArray("UnlockedItems");
            for (int i = 0; i < unlocked.Count; i++)
            {
                _unlockedItems.Add(unlocked.GetString(i));
            }
        }

        _lastUnlockedItem = data.Contains("LastUnlockedItem") ? FindItem(data.GetString("LastUnlockedItem")) : null;

        _dynamicPurchases.Clear();
        DatabaseObject purchases = data.GetObject("DynamicPurchases");
        if (purchases != null)
        {
            foreach (string key in purchases.Keys)
            {
                _dynamicPurchases[key] = purchases.GetInt(key);
            }
        }
    }

    #endregion

    #region Internal

    private static string ItemKey(SpecialOffersItem item)
    {
        return item.Group.Id + "/" + item.Id;
    }

    private static SpecialOffersItem FindItem(string key)
    {
        int split = key.IndexOf('/');
        if (split >= 0)
        {
            string groupId = key.Substring(0, split);
            string itemId = key.Substring(split + 1);
            GameData_SpecialOffers offers = GameData<GameData_SpecialOffers>.Instance;
            for (int group = 0; group < offers.NumGroups; group++)
            {
                if (offers.GetGroup(group).Id == groupId)
                {
                    return offers.GetGroup(group).GetItem(itemId);
                }
            }
        }
        return null;
    }

    private static void SaveItems(DatabaseObject data, string key, List<SpecialOffersItem> items)
    {
        if (items == null)
        {
            data.Remove(key);
            return;
        }

        DatabaseArray array = new DatabaseArray();
        foreach (SpecialOffersItem item in items)
        {
            array.Add(ItemKey(item));
        }
        data.Set(key, array);
    }

    private static List<SpecialOffersItem> LoadItems(DatabaseObject data, string key)
    {
        if (!data.Contains(key))
        {
            return null;
        }

        List<SpecialOffersItem> items = new List<SpecialOffersItem>();
        DatabaseArray array = data.GetArray(key);
        for (int i = 0; i < array.Count; i++)
        {
            SpecialOffersItem item = FindItem(array.GetString(i));
            if (item != null)
            {
                items.Add(item);
            }
        }
        return items;
    }

    #endregion
}
