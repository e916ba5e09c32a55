using System.Collections.Generic;

/// <summary>
/// The ordered stat rows of one unit, as listed in its data.
/// </summary>
public class CardStatDisplay
{
    private List<CardStat> _displayedStats;

    public List<CardStat> DisplayedStats
    {
        get { return _displayedStats; }
    }

    public CardStatDisplay()
    {
        _displayedStats = new List<CardStat>();
    }
}
