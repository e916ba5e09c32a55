using System.Collections.Generic;

/// <summary>
/// The ordered stat rows of one unit, as listed in its data.
/// </summary>
public class CardStatDisplay
{
    public List<CardStat> DisplayedStats { get; set; }

    public CardStatDisplay()
    {
        DisplayedStats = new List<CardStat>();
    }
}
