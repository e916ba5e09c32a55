/*
 * Builds a command that triggers a taunt. SetupNew sets the player, taunt and execution time,
 * Serialise and Deserialise carry the two indices as Int32s, and Execute hands them to the battle
 * taunt manager.
 */
using System.IO;
using System;

public class TauntCommand : CommandBase
{
    private int _playerIndex;
    private int _tauntIndex;

    public TauntCommand()
    {
    }

    public static TauntCommand SetupNew(int tauntIndex, int player, DateTime requestTime)
    {
        TauntCommand c = new TauntCommand();

        c._playerIndex = player;
        c._executionTime = requestTime;
        c._tauntIndex = tauntIndex;

        return c;
    }

    /// <summary>
    /// Deserialise reads back in this same order, so swapping these writes would swap player and
    /// taunt.
    /// </summary>
    public override void Serialise(BinaryWriter stream)
    {
        stream.Write(_playerIndex);
        stream.Write(_tauntIndex);
    }

    public override void Deserialise(BinaryReader stream)
    {
        _playerIndex = stream.ReadInt32();
        _tauntIndex = stream.ReadInt32();
    }

    /// <summary>
    /// Returning false lets GetNextCommand still pick this command after the simulation has
    /// finished.
    /// </summary>
    public override bool TimeCritical
    {
        get { return false; }
    }

    public override void Execute()
    {
        GUIBattleTauntManager.Instance.TriggerTaunt(_playerIndex, _tauntIndex);
    }
}
