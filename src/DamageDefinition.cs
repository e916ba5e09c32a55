/// <summary>
/// The damage one attack does, how it lands and how much armour it ignores.
/// </summary>
public class DamageDefinition
{
    /// <summary>
    /// Direct hits only the target; Area hits everything within ImpactScale of the impact point;
    /// Wave sweeps out from the attacker over ImpactScale and counts as a single payload.
    /// </summary>
    public enum DamageImpactType
    {
        Direct,
        Area,
        Wave,
    }

    private FixedFloat _damage;
    private FixedFloat _impactScale;
    private FixedFloat _armourPenetration;
    private DamageImpactType _impactType;

    public FixedFloat Damage
    {
        get { return _damage; }
        set { _damage = value; }
    }

    /// <summary>
    /// Radius of the impact, in world units.
    /// </summary>
    public FixedFloat ImpactScale
    {
        get { return _impactScale; }
        set { _impactScale = value; }
    }

    /// <summary>
    /// Fraction of the target's armour that is ignored (0 ignores none).
    /// </summary>
    public FixedFloat ArmourPenetration
    {
        get { return _armourPenetration; }
        set { _armourPenetration = value; }
    }

    public DamageImpactType ImpactType
    {
        get { return _impactType; }
        set { _impactType = value; }
    }
}
