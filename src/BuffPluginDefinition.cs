/// <summary>
/// A buff (or debuff) a unit spreads around itself: Power is the fraction added to (or taken
/// from) the stats of units within RegionScale world units.
/// </summary>
public class BuffPluginDefinition
{
    private FixedFloat _power;
    private FixedFloat _regionScale;

    public FixedFloat Power
    {
        get { return _power; }
        set { _power = value; }
    }

    public FixedFloat RegionScale
    {
        get { return _regionScale; }
        set { _regionScale = value; }
    }
}
