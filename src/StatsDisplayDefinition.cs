/// <summary>
/// The stat rows the card information screen shows for a unit.
/// </summary>
public class StatsDisplayDefinition
{
    private CardStatDisplay _statsDisplay;

    public CardStatDisplay StatsDisplay
    {
        get { return _statsDisplay; }
        set { _statsDisplay = value; }
    }
}
