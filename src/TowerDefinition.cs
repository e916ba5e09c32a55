/// <summary>
/// Marks an entity as a tower. A crown tower is a side's main tower.
/// </summary>
public class TowerDefinition
{
    public bool CrownTower { get; set; }
}
