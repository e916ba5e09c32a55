using PlayerIOClient;

/// <summary>
/// One change a player asks of a clan. Execute writes it to the stored clan at once, or, while
/// the clan is still loading, as soon as the load has finished (Clan.UpdateClans). Finished and
/// Succeeded say how it went. Executing again writes the change again.
/// </summary>
public abstract class ClanActionRequest_Base
{
    protected readonly Clan _clan;
    private bool _finished;
    private bool _succeeded;

    protected ClanActionRequest_Base(Clan clan)
    {
        _clan = clan;
    }

    public bool Finished
    {
        get { return _finished; }
    }

    public bool Succeeded
    {
        get { return _succeeded; }
    }

    public void Execute()
    {
        DatabaseObject data = _clan.Data;
        if (data == null)
        {
            if (_clan.LoadFailed)
            {
                Finish(false);
            }
            else
            {
                _finished = false;
                _clan.AddPendingAction(this);
            }
            return;
        }

        if (data.GetBool("Disbanded", false) || !Apply(data))
        {
            Finish(false);
            return;
        }

        ServerAPI_Storage.CommitChanges(_clan.Cache);
        _clan.MarkChanged();
        Finish(true);
    }

    /// <summary>
    /// Makes the change on the stored clan object; false when it cannot be made.
    /// </summary>
    protected abstract bool Apply(DatabaseObject clanData);

    private void Finish(bool succeeded)
    {
        _succeeded = succeeded;
        _finished = true;
    }
}
