/// <summary>
/// Tracks an entity's remaining ammo: InitialiseAmmos fills it to the definition's maximum, UseAmmo
/// lowers it, and Serialise/Deserialise save and restore it as one Int32.
/// </summary>
public class LimitedAmmo : EntityPlugin<LimitedAmmoDefinition>
{
    private int _currentAmmo = 0;

    public int CurrentAmmo
    {
        get { return _currentAmmo; }
    }

    public LimitedAmmo()
    {
    }

    public override void Serialise(EntityDataSerialiser serialiser)
    {
        serialiser.Write(_currentAmmo);
    }

    public override void Deserialise(EntityDataDeserialiser stream)
    {
        _currentAmmo = stream.ReadInt32();
    }

    public void InitialiseAmmos()
    {
        _currentAmmo = Definition.MaxAmmo;
    }

    public void UseAmmo()
    {
        // Stops at zero, so further calls leave the count at 0.
        if(_currentAmmo > 0)
            _currentAmmo--;
    }
}
