/// <summary>
/// Fraction of incoming damage that armour absorbs (0 means unarmoured).
/// </summary>
public class ArmourDefinition
{
    public FixedFloat Armour { get; set; }
}
