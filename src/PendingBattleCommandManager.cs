/*
 * Tracks spawn commands until they are received back, giving each a deadline two seconds after it
 * is added, measured on the server clock. AddPendingCommand records a command, RecievedCommand
 * clears one entry with a matching card, and CommandTooDelayed reports whether any deadline has
 * passed.
 */
using System;
using System.Collections.Generic;

public class PendingBattleCommandManager
{
    private List<PendingCommand> _pendingCommands = new List<PendingCommand>();

    public PendingBattleCommandManager() { }

    public void AddPendingCommand(SpawnCommand command)
    {
        _pendingCommands.Add(new PendingCommand(ServerAPI_Time.Now + TimeSpan.FromSeconds(2),command));
    }

    public void RecievedCommand(SpawnCommand command)
    {
        for (int i = 0; i < _pendingCommands.Count; i++)
        {
            // Matches by Card alone, so with two pending commands for the same card the
            // earlier-added entry is removed.
            if(_pendingCommands[i].Command.Card == command.Card)
            {
                _pendingCommands.RemoveAt(i);
                break;
            }
        }
    }

    public bool CommandTooDelayed
    {
        get
        {
            for (int i = 0; i < _pendingCommands.Count; i++)
            {
                // Checking removes nothing, so this stays true until the late entry is received.
                // An empty list gives false.
                if(_pendingCommands[i].ExpiredTime < ServerAPI_Time.Now)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private class PendingCommand
    {
        public readonly DateTime ExpiredTime;
        public readonly SpawnCommand Command;

        public PendingCommand(DateTime expiryTime, SpawnCommand command)
        {
            ExpiredTime = expiryTime;
            Command = command;
        }
    }
}
