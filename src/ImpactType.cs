/// <summary>
/// Shorthand for the impact types of DamageDefinition.DamageImpactType, so callers can write
/// ImpactType.Direct for the value held in DamageDefinition.ImpactType.
/// </summary>
public static class ImpactType
{
    public const DamageDefinition.DamageImpactType Direct = DamageDefinition.DamageImpactType.Direct;
}
