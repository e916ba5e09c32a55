using System;
using System.Collections.Generic;

/// <summary>
/// The function mappings of a UIMappings: enum names the UI can call, each passing its enum value
/// to the callback.
/// </summary>
public class UIFunctionMapping
{
    public delegate void Callback(int id);

    // Makes the entry of each name of one Add call.
    private class EntryMaker
    {
        public Callback Function;

        public KeyValuePair<int, Callback> MakeEntry(int id, int index)
        {
            return new KeyValuePair<int, Callback>(id, Function);
        }
    }

    private readonly UIMappingTable<KeyValuePair<int, Callback>> _entries = new UIMappingTable<KeyValuePair<int, Callback>>("function");

    public IList<string> Names
    {
        get { return _entries.Names; }
    }

    public void Add(Type enumType, Callback function)
    {
        EntryMaker maker = new EntryMaker();
        maker.Function = function;
        _entries.Add(enumType, maker.MakeEntry);
    }

    public void Call(string name)
    {
        KeyValuePair<int, Callback> entry = _entries.Find(name);
        entry.Value(entry.Key);
    }
}
