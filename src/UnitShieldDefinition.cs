/// <summary>
/// A shield a unit carries in front of it. The shield is an entity of its own (ShieldId in the
/// cards table) with its own health and armour; ShieldedMaxRotation is the unit's turn rate, in
/// radians per second, while shielded.
/// </summary>
public class UnitShieldDefinition
{
    private EntityDefinition _shieldDefinition;
    private string _shieldId;
    private FixedFloat _shieldedMaxRotation;

    public string ShieldId
    {
        get { return _shieldId; }
        set { _shieldId = value; }
    }

    public FixedFloat ShieldedMaxRotation
    {
        get { return _shieldedMaxRotation; }
        set { _shieldedMaxRotation = value; }
    }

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
