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

    private TargetType _preferedTarget;
    private FixedFloat _agroRange;

    public TargetType PreferedTarget
    {
        get { return _preferedTarget; }
        set { _preferedTarget = value; }
    }

    public FixedFloat AgroRange
    {
        get { return _agroRange; }
        set { _agroRange = value; }
    }
}
