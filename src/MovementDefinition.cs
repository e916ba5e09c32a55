/// <summary>
/// Ground speed in world units per second and turn rate in radians per second.
/// </summary>
public class MovementDefinition
{
    private FixedFloat _speed;
    private FixedFloat _maxRotation;

    public FixedFloat Speed
    {
        get { return _speed; }
        set { _speed = value; }
    }

    public FixedFloat MaxRotation
    {
        get { return _maxRotation; }
        set { _maxRotation = value; }
    }
}
