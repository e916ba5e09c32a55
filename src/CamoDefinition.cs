/// <summary>
/// Camouflage: the speed a unit keeps while hidden.
/// </summary>
public class CamoDefinition
{
    public FixedFloat CamoSpeed { get; set; }
}
