using System;

/// <summary>
/// One entry of the SpecialOffers table: the offer type, its timing and its items.
/// </summary>
public class SpecialOffersGroup
{
    private string _id;
    private GameData_SpecialOffers.OfferTypes _offerType;
    private DateTime _epoch;
    private TimeSpan _repeatPeriod;
    private TimeSpan _activePeriod;
    private string _activeSeason;
    private float _chanceOfRandomBeingLatestUnlocked;
    private LocalisationTable _stringTable;
    private int _timerString;
    private SpecialOffersItem[] _items;

    public string Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public GameData_SpecialOffers.OfferTypes OfferType
    {
        get { return _offerType; }
        set { _offerType = value; }
    }

    /// <summary>
    /// Start of the first window; DateTime.MinValue for groups without timing.
    /// </summary>
    public DateTime Epoch
    {
        get { return _epoch; }
        set { _epoch = value; }
    }

    public TimeSpan RepeatPeriod
    {
        get { return _repeatPeriod; }
        set { _repeatPeriod = value; }
    }

    public TimeSpan ActivePeriod
    {
        get { return _activePeriod; }
        set { _activePeriod = value; }
    }

    /// <summary>
    /// Season id during which a seasonal group is offered.
    /// </summary>
    public string ActiveSeason
    {
        get { return _activeSeason; }
        set { _activeSeason = value; }
    }

    /// <summary>
    /// Chance that the most recently unlocked item is picked instead of a random one.
    /// </summary>
    public float ChanceOfRandomBeingLatestUnlocked
    {
        get { return _chanceOfRandomBeingLatestUnlocked; }
        set { _chanceOfRandomBeingLatestUnlocked = value; }
    }

    public LocalisationTable StringTable
    {
        get { return _stringTable; }
        set { _stringTable = value; }
    }

    public int TimerString
    {
        get { return _timerString; }
        set { _timerString = value; }
    }

    public SpecialOffersItem[] Items
    {
        get { return _items; }
        set { _items = value; }
    }

    /// <summary>
    /// Returns null when no item has the id.
    /// </summary>
    public SpecialOffersItem GetItem(string id)
    {
        if (Items != null)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i].Id == id)
                {
                    return Items[i];
                }
            }
        }

        return null;
    }
}
