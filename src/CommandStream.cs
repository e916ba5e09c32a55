using UnityEngine;
using System;
using System.Collections.Generic;

#if BATTLE_SERVER
using BattleServer;
#else
#if UNITY_EDITOR
using Debug = UnityEngine.Debug;
#endif
#endif

public class CommandStream : SimulationCommandStream
{
    List<CommandBase> _pendingCommands = new List<CommandBase>();
    List<CommandBase> _executedCommands = new List<CommandBase>();

    public CommandStream()
    {
    }

    public SimulationCommand GetNextCommand()
    {
        CommandBase commandToExecute = null;
        if (_pendingCommands.Count > 0)
        {
            // once the simulation has finished, only execute commands that are not time critical
            if (GameSimulation.Instance.Finished)
            {
                for (int i = 0; i < _pendingCommands.Count; ++i)
                {
                    if (!_pendingCommands[i].TimeCritical)
                    {
                        if (commandToExecute == null || _pendingCommands[i].ExecutionTime < commandToExecute.ExecutionTime)
                        {
                            commandToExecute = _pendingCommands[i];
                        }
                    }
                }
            }
            else
            {
                // find the next oldest command
                commandToExecute = _pendingCommands[0];
                for (int i = 1; i < _pendingCommands.Count; ++i)
                {
                    if (_pendingCommands[i].ExecutionTime < commandToExecute.ExecutionTime)
                    {
                        commandToExecute = _pendingCommands[i];
                    }
                    else if (_pendingCommands[i].ExecutionTime == commandToExecute.ExecutionTime &&
                             _pendingCommands[i].CommandId < commandToExecute.CommandId)
                    {
                        commandToExecute = _pendingCommands[i];
                    }
                }
            }
        }
        return commandToExecute;
    }

    public void AddCommand( CommandBase command )
    {
        // check for duplicates
        for (int i = 0; i < _pendingCommands.Count; ++i)
        {
            if (_pendingCommands[i].CommandId == command.CommandId)
                return;
        }

        _pendingCommands.Add( command );
    }

    public void ProcessedCommand( SimulationCommand command )
    {
        _executedCommands.Add( (CommandBase)command );
        _pendingCommands.Remove( (CommandBase)command );
    }

    public void RewindAllCommands()
    {
        _pendingCommands.AddRange( _executedCommands );
        _executedCommands.Clear();
    }

    public void RewindCommandsTo( DateTime time )
    {
        for (int i = 0; i < _executedCommands.Count; ++i)
        {
            if (_executedCommands[i].ExecutionTime > time)
            {
                _pendingCommands.Add( _executedCommands[i] );
                _executedCommands.RemoveAt( i );
                i--;
            }
        }
    }
}
