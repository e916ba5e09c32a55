/// <summary>
/// Health of a unit at level 1 of its card. HealthDecayPercentage is the fraction of BaseHealth
/// lost every second (0 for units that do not decay).
/// </summary>
public class HealthDefinition
{
    private FixedFloat _baseHealth;
    private FixedFloat _healthDecayPercentage;

    public FixedFloat BaseHealth
    {
        get { return _baseHealth; }
        set { _baseHealth = value; }
    }

    public FixedFloat HealthDecayPercentage
    {
        get { return _healthDecayPercentage; }
        set { _healthDecayPercentage = value; }
    }
}
