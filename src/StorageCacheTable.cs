using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// The client's entries of one stored table, one StorageCache per key, shared by everyone who
/// loads that key.
/// </summary>
public class StorageCacheTable
{
    private static Dictionary<string, StorageCacheTable> _tables = new Dictionary<string, StorageCacheTable>();

    private Dictionary<string, StorageCache> _entries = new Dictionary<string, StorageCache>();

    private string _name;

    private StorageCacheTable(string name)
    {
        _name = name;
    }

    public string Name
    {
        get { return _name; }
    }

    public static StorageCacheTable GetTable(string table)
    {
        StorageCacheTable cacheTable;
        if (!_tables.TryGetValue(table, out cacheTable))
        {
            cacheTable = new StorageCacheTable(table);
            _tables[table] = cacheTable;
        }
        return cacheTable;
    }

    /// <summary>
    /// The entry for the key. An entry that holds no object loaded from the server is (re)seeded
    /// with a copy of data, so it starts with data's values and changing it leaves data as it
    /// was; it reaches the server when committed.
    /// </summary>
    public StorageCache GetEntry(string key, DatabaseObject data)
    {
        StorageCache entry = GetOrAddEntry(key);
        bool loadedFromServer = entry.DatabaseObject != null && entry.DatabaseObject.Key == key && entry.DatabaseObject.Table == Name;
        if (!loadedFromServer)
        {
            entry.DatabaseObject = (data == null) ? new DatabaseObject() : data.Copy();
            entry.State = ServerAPI_Storage.State.Loaded;
            entry.Error = null;
        }
        return entry;
    }

    internal StorageCache GetOrAddEntry(string key)
    {
        StorageCache entry;
        if (!_entries.TryGetValue(key, out entry))
        {
            entry = new StorageCache(Name, key);
            _entries[key] = entry;
        }
        return entry;
    }
}
