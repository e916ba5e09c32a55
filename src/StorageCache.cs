using PlayerIOClient;

/// <summary>
/// The client's copy of one stored object: its table and key, the state of the last request for
/// it and the object itself. DatabaseObject is null while nothing is loaded, and after a load of
/// a key the server has no object for. Changes to DatabaseObject reach the server only through
/// ServerAPI_Storage.CommitChanges.
/// </summary>
public class StorageCache
{
    private string _table;
    private string _key;
    private ServerAPI_Storage.State _state;
    private DatabaseObject _databaseObject;
    private PlayerIOError _error;

    internal StorageCache(string table, string key)
    {
        _table = table;
        _key = key;
        State = ServerAPI_Storage.State.Loading;
    }

    public string Table
    {
        get { return _table; }
    }

    public string Key
    {
        get { return _key; }
    }

    public ServerAPI_Storage.State State
    {
        get { return _state; }
        internal set { _state = value; }
    }

    public DatabaseObject DatabaseObject
    {
        get { return _databaseObject; }
        internal set { _databaseObject = value; }
    }

    /// <summary>
    /// The error of the last failed request, or null.
    /// </summary>
    public PlayerIOError Error
    {
        get { return _error; }
        internal set { _error = value; }
    }
}
