using PlayerIOClient;

/// <summary>
/// The answer to a range load: its state and, once Loaded, the entries found (possibly none).
/// </summary>
public class StorageCacheListResult
{
    private ServerAPI_Storage.State _state;
    private StorageCache[] _results;
    private PlayerIOError _error;

    internal StorageCacheListResult()
    {
        State = ServerAPI_Storage.State.Loading;
        Results = new StorageCache[0];
    }

    public ServerAPI_Storage.State State
    {
        get { return _state; }
        internal set { _state = value; }
    }

    public StorageCache[] Results
    {
        get { return _results; }
        internal set { _results = value; }
    }

    public PlayerIOError Error
    {
        get { return _error; }
        internal set { _error = value; }
    }
}
