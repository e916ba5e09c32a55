using System;

/// <summary>
/// One entry of the SpecialOffers table: the offer type, its timing and its items.
/// </summary>
public class SpecialOffersGroup
{
    public string Id { get; set; }
    public GameData_SpecialOffers.OfferTypes OfferType { get; set; }

    /// <summary>
    /// Start of the first window; DateTime.MinValue for groups without timing.
    /// </summary>
    public DateTime Epoch { get; set; }
    public TimeSpan RepeatPeriod { get; set; }
    public TimeSpan ActivePeriod { get; set; }

    /// <summary>
    /// Season id during which a seasonal group is offered.
    /// </summary>
    public string ActiveSeason { get; set; }

    /// <summary>
    /// Chance that the most recently unlocked item is picked instead of a random one.
    /// </summary>
    public float ChanceOfRandomBeingLatestUnlocked { get; set; }

    public LocalisationTable StringTable { get; set; }
    public int TimerString { get; set; }

    public SpecialOffersItem[] Items { get; set; }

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
