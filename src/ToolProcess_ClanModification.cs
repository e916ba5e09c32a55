using UnityEngine;

/// <summary>
/// A tools change to one clan: loads the clan by id, then calls ModifyClan. ToolManager (or a
/// caller) calls Update until it returns true.
/// </summary>
public abstract class ToolProcess_ClanModification
{
    protected readonly Clan _clan;
    protected readonly ClanManagement _clanManagement;
    private bool _finished;

    protected ToolProcess_ClanModification(string clanId)
    {
        _clan = Clan.GetClan(clanId);
        _clanManagement = _clan == null ? null : _clan.Management;
    }

    public bool Finished
    {
        get { return _finished; }
    }

    public abstract string GetUIDescription();

    protected abstract void ModifyClan();

    /// <summary>
    /// Moves the process on; true once it is done. A clan the server does not have is left alone.
    /// </summary>
    public bool Update()
    {
        if (Finished)
        {
            return true;
        }

        if (_clan != null && _clan.Data == null && !_clan.LoadFailed)
        {
            return false;
        }

        if (_clan != null && _clan.Information.Ready)
        {
            ModifyClan();
            Debug.Log(GetUIDescription() + ": done for " + _clan.Information.Id);
        }
        else
        {
            Debug.Log(GetUIDescription() + ": no such clan");
        }
        _finished = true;
        return true;
    }
}
