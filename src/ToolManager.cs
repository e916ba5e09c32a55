using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the tools' changes to players and clans. Processes load what they change and run over
/// several frames (Update); clan actions run at once and are followed until they finish. While
/// anything is running the "ToolsProcessing" UI is shown; it is hidden when all are done.
/// </summary>
public class ToolManager : Singleton<ToolManager>
{
    private class ClanAction
    {
        public ClanActionRequest_Base Request;
        public string Description;
    }

    private List<ToolProcess_PlayerModification> _playerProcesses = new List<ToolProcess_PlayerModification>();
    private List<ToolProcess_ClanModification> _clanProcesses = new List<ToolProcess_ClanModification>();
    private List<ClanAction> _clanActions = new List<ClanAction>();
    private bool _processing;

    public bool Busy
    {
        get { return _playerProcesses.Count > 0 || _clanProcesses.Count > 0 || _clanActions.Count > 0; }
    }

    public void AddClanAction(ClanActionRequest_Base action, string description)
    {
        if (action == null)
        {
            return;
        }
        ClanAction entry = new ClanAction();
        entry.Request = action;
        entry.Description = description;
        _clanActions.Add(entry);
        _processing = true;
    }

    public void AddProcess(ToolProcess_PlayerModification process)
    {
        _playerProcesses.Add(process);
        StartProcessing();
    }

    public void AddProcess(ToolProcess_ClanModification process)
    {
        _clanProcesses.Add(process);
        StartProcessing();
    }

    /// <summary>
    /// Demotes the clan leader of the player to CoLeader (after another member was made leader).
    /// </summary>
    public void DemoteLeader(string playerId)
    {
        AddProcess(new ToolProcess_Demote(playerId, true));
    }

    public void ForceTrainingArena(string playerId, bool forceArena, int arena)
    {
        AddProcess(new ToolProcess_ForceTrainingArena(playerId, forceArena, arena));
    }

    public void KickPlayerFromClan(string playerId)
    {
        AddProcess(new ToolProcess_KickPlayerFromClan(playerId));
    }

    /// <summary>
    /// Per frame: moves the processes on, reports finished clan actions, and hides the
    /// "ToolsProcessing" UI once nothing is left.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < _playerProcesses.Count; ++i)
        {
            if (_playerProcesses[i].Update())
            {
                _playerProcesses.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < _clanProcesses.Count; ++i)
        {
            if (_clanProcesses[i].Update())
            {
                _clanProcesses.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < _clanActions.Count; ++i)
        {
            ClanAction action = _clanActions[i];
            if (action.Request.Finished)
            {
                Debug.Log(action.Description + (action.Request.Succeeded ? ": done" : ": failed"));
                _clanActions.RemoveAt(i);
                i--;
            }
        }

        if (_processing && !Busy)
        {
            _processing = false;
            GUIHelper.SetUIVisible("ToolsProcessing", false);
        }
    }

    private void StartProcessing()
    {
        _processing = true;
        GUIHelper.SetUIVisible("ToolsProcessing", true);
    }
}
