using System;
using System.IO;

/// <summary>
/// Base of the battle commands (taunts, spawns). Each command gets a unique id when created; the
/// command stream runs commands by execution time, then by lowest id.
/// </summary>
public abstract class CommandBase : SimulationCommand
{
    private static int _sNextCommandId;

    protected DateTime _executionTime;
    private int _commandId;

    protected CommandBase()
    {
        _commandId = ++_sNextCommandId;
    }

    public int CommandId
    {
        get { return _commandId; }
    }

    public DateTime ExecutionTime
    {
        get { return _executionTime; }
    }

    /// <summary>
    /// Time-critical commands are dropped once the simulation has finished.
    /// </summary>
    public virtual bool TimeCritical
    {
        get { return true; }
    }

    public abstract void Serialise(BinaryWriter stream);

    public abstract void Deserialise(BinaryReader stream);

    public abstract void Execute();

    /// <summary>
    /// Writes the command's type, id and execution time (relative to startTime), then its own data.
    /// </summary>
    public void Write(BinaryWriter stream, DateTime startTime)
    {
        stream.Write(GetType().Name);
        stream.Write(_commandId);
        stream.Write((_executionTime - startTime).Ticks);
        Serialise(stream);
    }

    /// <summary>
    /// Reads a command written by Write, with its execution time placed relative to startTime.
    /// </summary>
    public static CommandBase Read(BinaryReader stream, DateTime startTime)
    {
        string typeName = stream.ReadString();
        Type type = Type.GetType(typeName);
        if (type == null || !type.IsSubclassOf(typeof(CommandBase)))
        {
            throw new InvalidDataException("Unknown battle command " + typeName);
        }

        CommandBase command = (CommandBase)Activator.CreateInstance(type);
        command._commandId = stream.ReadInt32();
        command._executionTime = startTime + TimeSpan.FromTicks(stream.ReadInt64());
        command.Deserialise(stream);
        return command;
    }
}
