/// <summary>
/// What one crate holds in one arena: the supplies range, the card count range, the guaranteed
/// cards of each rarer rarity (the crate screens show these as "at least") and the gold price.
/// One entry per arena, read from the per-level values of the crate's data entry.
/// </summary>
public class CrateArenaData
{
    public int SuppliesMin { get; set; }

    public int SuppliesMax { get; set; }

    public int TotalMinCards { get; set; }

    public int TotalMaxCards { get; set; }

    /// <summary>
    /// Guaranteed rare cards; 0 or less hides the rare row.
    /// </summary>
    public int DisplayRareMin { get; set; }

    public int DisplayEpicMin { get; set; }

    public int DisplayLegendaryMin { get; set; }

    /// <summary>
    /// Gold (premium currency) that buys the crate outright in this arena.
    /// </summary>
    public int GoldCost { get; set; }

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
