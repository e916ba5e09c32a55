/// <summary>
/// What a unit goes after and from how far it notices an enemy.
/// </summary>
public class TargetingDefinition
{
    public enum TargetType
    {
        All,
        Buildings,
    }

    public TargetType PreferedTarget { get; set; }

    public FixedFloat AgroRange { get; set; }
}
