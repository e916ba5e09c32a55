/// <summary>
/// Fraction of incoming damage that armour absorbs (0 means unarmoured).
/// </summary>
public class ArmourDefinition
{
    private FixedFloat _armour;

    public FixedFloat Armour
    {
        get { return _armour; }
        set { _armour = value; }
    }
}
