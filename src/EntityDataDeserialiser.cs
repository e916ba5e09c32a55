using System.IO;

/// <summary>
/// Reads back what EntityDataSerialiser wrote, in the same order; entity ids are looked up in the
/// world, so a written entity reads back as the same entity.
/// </summary>
public class EntityDataDeserialiser
{
    private World _world;
    private BinaryReader _reader;

    public EntityDataDeserialiser(World world, byte[] data)
    {
        _world = world;
        _reader = new BinaryReader(new MemoryStream(data));
    }

    public int ReadInt32()
    {
        return _reader.ReadInt32();
    }

    public FixedFloat ReadFixedFloat()
    {
        return FixedFloat.FromFixedValue(_reader.ReadInt64());
    }

    /// <summary>
    /// Null for an entity written as null.
    /// </summary>
    public Entity ReadEntity()
    {
        int id = _reader.ReadInt32();
        return id == 0 ? null : _world.GetEntity(id);
    }
}
