using System;
using System.Collections.Generic;

/// <summary>
/// The function mappings of a UIMappings: enum names the UI can call, each passing its enum value
/// to the callback.
/// </summary>
public class UIFunctionMapping
{
    public delegate void Callback(int id);

    private readonly UIMappingTable<KeyValuePair<int, Callback>> _entries = new UIMappingTable<KeyValuePair<int, Callback>>("function");

    public IList<string> Names
    {
        get { return _entries.Names; }
    }

    public void Add(Type enumType, Callback function)
    {
        _entries.Add(enumType, (id, i) => new KeyValuePair<int, Callback>(id, function));
    }

    public void Call(string name)
    {
        KeyValuePair<int, Callback> entry = _entries.Find(name);
        entry.Value(entry.Key);
    }
}
