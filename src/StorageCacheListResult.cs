using PlayerIOClient;

/// <summary>
/// The answer to a range load: its state and, once Loaded, the entries found (possibly none).
/// </summary>
public class StorageCacheListResult
{
    internal StorageCacheListResult()
    {
        State = ServerAPI_Storage.State.Loading;
        Results = new StorageCache[0];
    }

    public ServerAPI_Storage.State State { get; internal set; }

    public StorageCache[] Results { get; internal set; }

    public PlayerIOError Error { get; internal set; }
}
