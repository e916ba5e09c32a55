/// <summary>
/// A unit's weapon: what it fires and how fast, how far it reaches, the seconds between two
/// attacks and the turn rate of its turret in radians per second. A ProjectileSpeed of 0 means a
/// melee attack.
/// </summary>
public class ShooterDefinition
{
    private string _projectile;
    private FixedFloat _projectileSpeed;
    private FixedFloat _range;
    private FixedFloat _timeBetweenAttacks;
    private FixedFloat _turretRotationSpeed;

    /// <summary>
    /// Name of the projectile; ProjectileManager tells its type from it.
    /// </summary>
    public string Projectile
    {
        get { return _projectile; }
        set { _projectile = value; }
    }

    public FixedFloat ProjectileSpeed
    {
        get { return _projectileSpeed; }
        set { _projectileSpeed = value; }
    }

    public FixedFloat Range
    {
        get { return _range; }
        set { _range = value; }
    }

    public FixedFloat TimeBetweenAttacks
    {
        get { return _timeBetweenAttacks; }
        set { _timeBetweenAttacks = value; }
    }

    public FixedFloat TurretRotationSpeed
    {
        get { return _turretRotationSpeed; }
        set { _turretRotationSpeed = value; }
    }
}
