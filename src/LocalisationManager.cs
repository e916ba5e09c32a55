using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Holds the string tables of data/Strings.json ({ "Table": { "Key": "text" } }), each reached by
/// the StringUID of its name. The file is loaded by Load, or on the first GetTable.
/// </summary>
public class LocalisationManager : Singleton<LocalisationManager>
{
    private Dictionary<int, LocalisationTable> _tables;
    private SystemLanguage _currentLanguage = SystemLanguage.English;

    public SystemLanguage CurrentLanguage
    {
        get { return _currentLanguage; }
    }

    public void Load()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "data", "Strings.json");
        Dictionary<string, Dictionary<string, string>> data =
            JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));

        Dictionary<int, LocalisationTable> tables = new Dictionary<int, LocalisationTable>();
        foreach (KeyValuePair<string, Dictionary<string, string>> table in data)
        {
            int uid = StringUID.GenerateUID(table.Key);
            if (tables.ContainsKey(uid))
            {
                throw new InvalidDataException("String table '" + table.Key + "' has the same id as another table");
            }
            tables.Add(uid, new LocalisationTable(table.Key, table.Value));
        }
        _tables = tables;
    }

    /// <summary>
    /// A table that is not in the file comes back empty, so reading any string from it throws.
    /// </summary>
    public LocalisationTable GetTable(int tableId)
    {
        if (_tables == null)
        {
            Load();
        }

        LocalisationTable table;
        if (!_tables.TryGetValue(tableId, out table))
        {
            table = new LocalisationTable(StringUID.Describe(tableId) + " (not in Strings.json)", new Dictionary<string, string>());
        }
        return table;
    }
}
