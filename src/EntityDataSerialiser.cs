using System.IO;

/// <summary>
/// Writes entity state as a stream of values. Entities are written by reference, as their id (0 for
/// none), and EntityDataDeserialiser resolves them through the World back to the same entities.
/// </summary>
public class EntityDataSerialiser
{
    private MemoryStream _stream = new MemoryStream();
    private BinaryWriter _writer;

    public EntityDataSerialiser()
    {
        _writer = new BinaryWriter(_stream);
    }

    public void Write(int value)
    {
        _writer.Write(value);
    }

    public void Write(FixedFloat value)
    {
        _writer.Write(value.FixedValue);
    }

    public void Write(Entity value)
    {
        _writer.Write(value == null ? 0 : value.Id);
    }

    /// <summary>
    /// The values written so far.
    /// </summary>
    public byte[] ToArray()
    {
        _writer.Flush();
        return _stream.ToArray();
    }
}
