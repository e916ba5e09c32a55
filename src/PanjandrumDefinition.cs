/// <summary>
/// A rolling charge that speeds up from MinSpeed to MaxSpeed by Acceleration per second and hits
/// harder the faster it rolls.
/// </summary>
public class PanjandrumDefinition
{
    private FixedFloat _acceleration;
    private FixedFloat _minSpeed;
    private FixedFloat _maxSpeed;

    public FixedFloat Acceleration
    {
        get { return _acceleration; }
        set { _acceleration = value; }
    }

    public FixedFloat MinSpeed
    {
        get { return _minSpeed; }
        set { _minSpeed = value; }
    }

    public FixedFloat MaxSpeed
    {
        get { return _maxSpeed; }
        set { _maxSpeed = value; }
    }

    /// <summary>
    /// The share of the full damage done at the given speed: speed / MaxSpeed, with the speed held
    /// between MinSpeed and MaxSpeed. At MaxSpeed the full damage is done; with MinSpeed 1 and
    /// MaxSpeed 4, rolling at 1 does a quarter of it.
    /// </summary>
    public FixedFloat CalculateDamageScale(FixedFloat speed)
    {
        if (MaxSpeed <= FixedFloat.Zero)
        {
            return FixedFloat.One;
        }
        if (speed < MinSpeed)
        {
            speed = MinSpeed;
        }
        if (speed > MaxSpeed)
        {
            speed = MaxSpeed;
        }
        return speed / MaxSpeed;
    }
}
