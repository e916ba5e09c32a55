/// <summary>
/// A shield a unit carries in front of it. The shield is an entity of its own (ShieldId in the
/// cards table) with its own health and armour; ShielededMaxRotation is the unit's turn rate, in
/// radians per second, while shielded.
/// </summary>
public class UnitShieldDefinition
{
    private EntityDefinition _shieldDefinition;

    public string ShieldId { get; set; }

    public FixedFloat ShielededMaxRotation { get; set; }

    public EntityDefinition ShieldDefinition
    {
        get
        {
            if (_shieldDefinition == null)
            {
                _shieldDefinition = GameData<GameData_Cards>.Instance.GetCard(ShieldId);
            }
            return _shieldDefinition;
        }
    }
}
