/// <summary>
/// Camouflage: the speed a unit keeps while hidden.
/// </summary>
public class CamoDefinition
{
    private FixedFloat _camoSpeed;

    public FixedFloat CamoSpeed
    {
        get { return _camoSpeed; }
        set { _camoSpeed = value; }
    }
}
