/*
 * Holds one offer's settings as plain get/set properties with no checks; reference properties stay
 * null and int properties 0 until assigned.
 */
using System.Collections.Generic;

/// <summary>
/// One offer of a SpecialOffersGroup, read from one parsing level of the group's entry in the
/// SpecialOffers table.
/// </summary>
public class SpecialOffersItem
{
    /// <summary>
    /// Back-reference to the owning group, null until assigned.
    /// </summary>
    private SpecialOffersGroup _group;
    private string _id;
    private string _iapId;
    private string _rewardedCrate;
    private bool _initiallyAvailable;
    private int _titleString;
    private int _descriptionString;
    private int _upsellString;
    private int _upsellSoldOutString;
    /// <summary>
    /// Reward1's text is looked up in this item's own table rather than in the group's table used
    /// by the other string ids.
    /// </summary>
    private LocalisationTable _reward1StringTable;
    private int _reward1String;
    /// <summary>
    /// The setter stores the caller's list itself, so later changes to that list show here; it is
    /// null until assigned.
    /// </summary>
    private List<string> _rewardArt;

    public SpecialOffersGroup Group
    {
        get { return _group; }
        set { _group = value; }
    }

    public string Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public string IAPId
    {
        get { return _iapId; }
        set { _iapId = value; }
    }

    public string RewardedCrate
    {
        get { return _rewardedCrate; }
        set { _rewardedCrate = value; }
    }

    /// <summary>
    /// Available without being unlocked first.
    /// </summary>
    public bool InitiallyAvailable
    {
        get { return _initiallyAvailable; }
        set { _initiallyAvailable = value; }
    }

    // String ids in the group's string table.
    public int TitleString
    {
        get { return _titleString; }
        set { _titleString = value; }
    }

    public int DescriptionString
    {
        get { return _descriptionString; }
        set { _descriptionString = value; }
    }

    public int UpsellString
    {
        get { return _upsellString; }
        set { _upsellString = value; }
    }

    public int UpsellSoldOutString
    {
        get { return _upsellSoldOutString; }
        set { _upsellSoldOutString = value; }
    }

    public LocalisationTable Reward1StringTable
    {
        get { return _reward1StringTable; }
        set { _reward1StringTable = value; }
    }

    public int Reward1String
    {
        get { return _reward1String; }
        set { _reward1String = value; }
    }

    public List<string> RewardArt
    {
        get { return _rewardArt; }
        set { _rewardArt = value; }
    }
}
