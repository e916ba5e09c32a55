/// <summary>
/// An optional part of a unit (such as LimitedAmmo), set up from its definition. A plugin with
/// state writes it in Serialise and reads it back in Deserialise, in the same order.
/// </summary>
public class EntityPlugin<TDefinition> where TDefinition : class
{
    private TDefinition _definition;

    public TDefinition Definition
    {
        get { return _definition; }
        set { _definition = value; }
    }

    public virtual void Serialise(EntityDataSerialiser serialiser)
    {
    }

    public virtual void Deserialise(EntityDataDeserialiser stream)
    {
    }
}
