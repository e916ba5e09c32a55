using UnityEngine;

/// <summary>
/// A tools change to one player: loads the player by id (through PlayerCache, or the local
/// player when it is theirs), then their clan from the server, calls ModifyPlayer and saves the
/// player. ToolManager (or a caller) calls Update until it returns true.
/// </summary>
public abstract class ToolProcess_PlayerModification
{
    private readonly string _playerId;
    private Player _player;
    private ClanServerRequest_LoadFromPlayer _clanRequest;
    private bool _finished;

    protected ToolProcess_PlayerModification(string playerId)
    {
        _playerId = playerId;
    }

    public bool Finished
    {
        get { return _finished; }
    }

    public abstract string GetUIDescription();

    protected abstract void ModifyPlayer(Player player);

    /// <summary>
    /// Moves the process on; true once it is done.
    /// </summary>
    public bool Update()
    {
        if (Finished)
        {
            return true;
        }

        if (_player == null)
        {
            _player = Clan.FindPlayer(_playerId);
            if (_player == null)
            {
                Debug.Log(GetUIDescription() + ": no player id given");
                _finished = true;
                return true;
            }
        }
        if (_player.State == Player.DataState.Error)
        {
            Debug.Log(GetUIDescription() + ": player " + _playerId + " did not load");
            _finished = true;
            return true;
        }
        if (_player.State != Player.DataState.Loaded)
        {
            return false;
        }

        if (_clanRequest == null)
        {
            _clanRequest = ServerAPI_Clan.LoadPlayerClan(_playerId);
        }
        if (!_clanRequest.Finished)
        {
            return false;
        }
        // The request puts the player in their clan at the next Clan.UpdateClans.
        if (_player.Clan != _clanRequest.Clan)
        {
            return false;
        }

        ModifyPlayer(_player);
        _player.RequestSave();
        Debug.Log(GetUIDescription() + ": done for " + _playerId);
        _finished = true;
        return true;
    }
}
