/// <summary>
/// Ground speed in world units per second and turn rate in radians per second.
/// </summary>
public class MovementDefinition
{
    public FixedFloat Speed { get; set; }

    public FixedFloat MaxRotation { get; set; }
}
