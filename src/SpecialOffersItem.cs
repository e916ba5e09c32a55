using System.Collections.Generic;

/// <summary>
/// One offer of a SpecialOffersGroup, read from one parsing level of the group's entry in the
/// SpecialOffers table.
/// </summary>
public class SpecialOffersItem
{
    public SpecialOffersGroup Group { get; set; }
    public string Id { get; set; }
    public string IAPId { get; set; }
    public string RewardedCrate { get; set; }

    /// <summary>
    /// Available without being unlocked first.
    /// </summary>
    public bool InitiallyAvailable { get; set; }

    // String ids in the group's string table.
    public int TitleString { get; set; }
    public int DescriptionString { get; set; }
    public int UpsellString { get; set; }
    public int UpsellSoldOutString { get; set; }

    public LocalisationTable Reward1StringTable { get; set; }
    public int Reward1String { get; set; }

    public List<string> RewardArt { get; set; }
}
