/// <summary>
/// What one crate holds in one arena: the supplies range, the card count range, the guaranteed
/// cards of each rarer rarity (the crate screens show these as "at least") and the gold price.
/// One entry per arena, read from the per-level values of the crate's data entry.
/// </summary>
public class CrateArenaData
{
    private int _suppliesMin;
    private int _suppliesMax;
    private int _totalMinCards;
    private int _totalMaxCards;
    private int _displayRareMin;
    private int _displayEpicMin;
    private int _displayLegendaryMin;
    private int _goldCost;

    public int SuppliesMin
    {
        get { return _suppliesMin; }
        set { _suppliesMin = value; }
    }

    public int SuppliesMax
    {
        get { return _suppliesMax; }
        set { _suppliesMax = value; }
    }

    public int TotalMinCards
    {
        get { return _totalMinCards; }
        set { _totalMinCards = value; }
    }

    public int TotalMaxCards
    {
        get { return _totalMaxCards; }
        set { _totalMaxCards = value; }
    }

    /// <summary>
    /// Guaranteed rare cards; 0 or less hides the rare row.
    /// </summary>
    public int DisplayRareMin
    {
        get { return _displayRareMin; }
        set { _displayRareMin = value; }
    }

    public int DisplayEpicMin
    {
        get { return _displayEpicMin; }
        set { _displayEpicMin = value; }
    }

    public int DisplayLegendaryMin
    {
        get { return _displayLegendaryMin; }
        set { _displayLegendaryMin = value; }
    }

    /// <summary>
    /// Gold (premium currency) that buys the crate outright in this arena.
    /// </summary>
    public int GoldCost
    {
        get { return _goldCost; }
        set { _goldCost = value; }
    }

    /// <summary>
    /// Adds every value to a CRC, so a changed value in memory changes the crate's CRC.
    /// </summary>
    public void AddToCRC(ref uint crc)
    {
        StringUID.CRCGenerationAddInt(SuppliesMin, ref crc);
        StringUID.CRCGenerationAddInt(SuppliesMax, ref crc);
        StringUID.CRCGenerationAddInt(TotalMinCards, ref crc);
        StringUID.CRCGenerationAddInt(TotalMaxCards, ref crc);
        StringUID.CRCGenerationAddInt(DisplayRareMin, ref crc);
        StringUID.CRCGenerationAddInt(DisplayEpicMin, ref crc);
        StringUID.CRCGenerationAddInt(DisplayLegendaryMin, ref crc);
        StringUID.CRCGenerationAddInt(GoldCost, ref crc);
    }
}
