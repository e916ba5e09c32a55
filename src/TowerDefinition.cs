/// <summary>
/// Marks an entity as a tower. A crown tower is a side's main tower.
/// </summary>
public class TowerDefinition
{
    private bool _crownTower;

    public bool CrownTower
    {
        get { return _crownTower; }
        set { _crownTower = value; }
    }
}
