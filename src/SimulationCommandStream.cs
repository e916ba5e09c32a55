using System;

/// <summary>
/// The ordered queue of a battle's commands: the simulation asks for the next command, executes it
/// when its time is reached and reports it processed; processed commands can be rewound to run again.
/// </summary>
public interface SimulationCommandStream
{
    /// <summary>
    /// The command to execute next, or null when none is pending.
    /// </summary>
    SimulationCommand GetNextCommand();

    void AddCommand(CommandBase command);

    void ProcessedCommand(SimulationCommand command);

    void RewindAllCommands();

    void RewindCommandsTo(DateTime time);
}
