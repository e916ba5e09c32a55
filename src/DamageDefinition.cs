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

    public FixedFloat Damage { get; set; }

    /// <summary>
    /// Radius of the impact, in world units.
    /// </summary>
    public FixedFloat ImpactScale { get; set; }

    /// <summary>
    /// Fraction of the target's armour that is ignored (0 ignores none).
    /// </summary>
    public FixedFloat ArmourPenatration { get; set; }

    public DamageImpactType ImpactType { get; set; }
}
