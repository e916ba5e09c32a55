using PlayerIOClient;

/// <summary>
/// Loads and saves stored objects through the logged-in connection (ServerAPI_Connection). Each
/// call returns at once with a StorageCache (or StorageCacheListResult) whose State turns Loaded
/// or Error when the server answers; a failed request is also reported to analytics.
/// </summary>
public class ServerAPI_Storage
{
    public enum State
    {
        Loading,
        Loaded,
        Saving,
        Error
    }

    /// <summary>
    /// Loads the key's object into its shared entry; once Loaded, DatabaseObject is null when the
    /// server has no object for the key.
    /// </summary>
    public static StorageCache LoadData(string table, string key)
    {
        StorageCache cache = StorageCacheTable.GetTable(table).GetOrAddEntry(key);
        BigDB bigDB = BeginRequest(cache, State.Loading);
        if (bigDB != null)
        {
            bigDB.Load(table, key,
                delegate (DatabaseObject loaded) { Loaded(cache, loaded); },
                delegate (PlayerIOError error) { Failed(cache, "LoadData", error); });
        }
        return cache;
    }

    /// <summary>
    /// As LoadData, but an empty object is stored first when the server has none, so a Loaded
    /// entry always has a DatabaseObject.
    /// </summary>
    public static StorageCache CreateOrLoadData(string table, string key)
    {
        StorageCache cache = StorageCacheTable.GetTable(table).GetOrAddEntry(key);
        BigDB bigDB = BeginRequest(cache, State.Loading);
        if (bigDB != null)
        {
            bigDB.LoadOrCreate(table, key,
                delegate (DatabaseObject loaded) { Loaded(cache, loaded); },
                delegate (PlayerIOError error) { Failed(cache, "CreateOrLoadData", error); });
        }
        return cache;
    }

    /// <summary>
    /// Loads at most limit objects of an index whose leading properties equal indexPath and whose
    /// next property lies between start and stop, in the index's order. Each result is the shared
    /// entry of its key.
    /// </summary>
    public static StorageCacheListResult LoadRange(string table, string index, object[] indexPath, object start, object stop, int limit)
    {
        StorageCacheListResult result = new StorageCacheListResult();
        if (!ServerAPI_Connection.Connected)
        {
            result.Error = NotConnected();
            result.State = State.Error;
            Report("LoadRange", table, index, result.Error);
            return result;
        }

        ServerAPI_Connection.Client.BigDB.LoadRange(table, index, indexPath, start, stop, limit,
            delegate (DatabaseObject[] loaded)
            {
                StorageCacheTable cacheTable = StorageCacheTable.GetTable(table);
                StorageCache[] results = new StorageCache[loaded.Length];
                for (int i = 0; i < loaded.Length; i++)
                {
                    results[i] = cacheTable.GetOrAddEntry(loaded[i].Key);
                    Loaded(results[i], loaded[i]);
                }
                result.Results = results;
                result.Error = null;
                result.State = State.Loaded;
            },
            delegate (PlayerIOError error)
            {
                result.Error = error;
                result.State = State.Error;
                Report("LoadRange", table, index, error);
            });
        return result;
    }

    /// <summary>
    /// Stores the entry's object on the server under its table and key, replacing what is there.
    /// The entry is Saving until the server answers, then Loaded (or Error).
    /// </summary>
    public static void CommitChanges(StorageCache cache)
    {
        if (cache.DatabaseObject == null)
        {
            UnityEngine.Debug.LogWarning("ServerAPI_Storage.CommitChanges: " + cache.Table + "/" + cache.Key + " holds no object to save");
            return;
        }

        BigDB bigDB = BeginRequest(cache, State.Saving);
        if (bigDB != null)
        {
            bigDB.SaveObject(cache.Table, cache.Key, cache.DatabaseObject,
                delegate (DatabaseObject stored)
                {
                    cache.Error = null;
                    cache.State = State.Loaded;
                },
                delegate (PlayerIOError error) { Failed(cache, "CommitChanges", error); });
        }
    }

    private static BigDB BeginRequest(StorageCache cache, State state)
    {
        if (!ServerAPI_Connection.Connected)
        {
            Failed(cache, state == State.Saving ? "CommitChanges" : "LoadData", NotConnected());
            return null;
        }
        cache.State = state;
        return ServerAPI_Connection.Client.BigDB;
    }

    private static void Loaded(StorageCache cache, DatabaseObject loaded)
    {
        cache.DatabaseObject = loaded;
        cache.Error = null;
        cache.State = State.Loaded;
    }

    private static void Failed(StorageCache cache, string request, PlayerIOError error)
    {
        cache.Error = error;
        cache.State = State.Error;
        Report(request, cache.Table, cache.Key, error);
    }

    private static PlayerIOError NotConnected()
    {
        return new PlayerIOError(ErrorCode.GeneralError, "Not connected to the server");
    }

    private static void Report(string request, string table, string key, PlayerIOError error)
    {
        DeltaDNASystem.PlayerIOErrorEvent.Send("ServerAPI_Storage." + request + " " + table + "/" + key, error);
    }
}
