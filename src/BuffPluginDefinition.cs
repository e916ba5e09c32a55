/// <summary>
/// A buff (or debuff) a unit spreads around itself: Power is the fraction added to (or taken
/// from) the stats of units within RegionScale world units.
/// </summary>
public class BuffPluginDefinition
{
    public FixedFloat Power { get; set; }

    public FixedFloat RegionScale { get; set; }
}
