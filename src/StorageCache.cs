using PlayerIOClient;

/// <summary>
/// The client's copy of one stored object: its table and key, the state of the last request for
/// it and the object itself. DatabaseObject is null while nothing is loaded, and after a load of
/// a key the server has no object for. Changes to DatabaseObject reach the server only through
/// ServerAPI_Storage.CommitChanges.
/// </summary>
public class StorageCache
{
    internal StorageCache(string table, string key)
    {
        Table = table;
        Key = key;
        State = ServerAPI_Storage.State.Loading;
    }

    public string Table { get; private set; }

    public string Key { get; private set; }

    public ServerAPI_Storage.State State { get; internal set; }

    public DatabaseObject DatabaseObject { get; internal set; }

    /// <summary>
    /// The error of the last failed request, or null.
    /// </summary>
    public PlayerIOError Error { get; internal set; }
}
