/// <summary>
/// The stat rows the card information screen shows for a unit.
/// </summary>
public class StatsDisplayDefinition
{
    public CardStatDisplay StatsDisplay { get; set; }
}
