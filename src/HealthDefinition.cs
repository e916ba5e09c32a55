/// <summary>
/// Health of a unit at level 1 of its card. HealthDecayPercentage is the fraction of BaseHealth
/// lost every second (0 for units that do not decay).
/// </summary>
public class HealthDefinition
{
    public FixedFloat BaseHealth { get; set; }

    public FixedFloat HealthDecayPercentage { get; set; }
}
