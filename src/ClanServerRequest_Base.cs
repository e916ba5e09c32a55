/// <summary>
/// A request to the clan server. It is moved on by Clan.UpdateClans (once per frame) until
/// Finished.
/// </summary>
public abstract class ClanServerRequest_Base
{
    /// <summary>
    /// The stored object listing every clan ever created and the number of the next one.
    /// </summary>
    public const string DirectoryTable = "ClanDirectory";
    public const string DirectoryKey = "Clans";
    public const string DirectoryIdsKey = "Ids";
    public const string DirectoryNextIdKey = "NextId";

    private bool _finished;

    protected ClanServerRequest_Base()
    {
        Clan.AddServerRequest(this);
    }

    public bool Finished
    {
        get { return _finished; }
    }

    /// <summary>
    /// True once finished.
    /// </summary>
    internal bool Update()
    {
        if (!Finished)
        {
            bool? result = Step();
            if (result.HasValue)
            {
                _finished = true;
            }
        }
        return Finished;
    }

    /// <summary>
    /// Moves the request on: null while waiting for the server, otherwise whether it succeeded.
    /// </summary>
    protected abstract bool? Step();

    /// <summary>
    /// The entry has its answer (loaded, or failed).
    /// </summary>
    protected static bool HasAnswer(StorageCache cache)
    {
        return cache.State == ServerAPI_Storage.State.Loaded || cache.State == ServerAPI_Storage.State.Error;
    }

    /// <summary>
    /// The clan has its answer: loaded, missing or failed.
    /// </summary>
    protected static bool HasAnswer(Clan clan)
    {
        return clan.Data != null || clan.LoadFailed;
    }
}
