/// <summary>
/// Damage a unit does when it dies, described by an entity of its own (DeathDamageId in the cards
/// table) that carries the DamageDefinition.
/// </summary>
public class DeathDamageDefinition
{
    private EntityDefinition _deathDamageEntityDefinition;
    private string _deathDamageId;

    public string DeathDamageId
    {
        get { return _deathDamageId; }
        set { _deathDamageId = value; }
    }

    public EntityDefinition DeathDamageEntityDefinition
    {
        get
        {
            if (_deathDamageEntityDefinition == null)
            {
                _deathDamageEntityDefinition = GameData<GameData_Cards>.Instance.GetCard(DeathDamageId);
            }
            return _deathDamageEntityDefinition;
        }
    }
}
