/// <summary>
/// A unit's weapon: what it fires and how fast, how far it reaches, the seconds between two
/// attacks and the turn rate of its turret in radians per second. A ProjectileSpeed of 0 means a
/// melee attack.
/// </summary>
public class ShooterDefinition
{
    /// <summary>
    /// Name of the projectile; ProjectileManager tells its type from it.
    /// </summary>
    public string Projectile { get; set; }

    public FixedFloat ProjectileSpeed { get; set; }

    public FixedFloat Range { get; set; }

    public FixedFloat TimeBetweenAttacks { get; set; }

    public FixedFloat TurretRotationSpeed { get; set; }
}
