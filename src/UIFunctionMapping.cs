using System;
using System.Collections.Generic;

/// <summary>
/// The function mappings of a UIMappings: enum names the UI can call, each passing its enum value
/// to the callback.
/// </summary>
public class UIFunctionMapping
{
    public delegate void Callback(int id);

    private class Entry : UIMappingEntry
    {
        public Callback Function;
    }

    private readonly UIMappingTable<Entry> _entries = new UIMappingTable<Entry>("function");

    public IList<string> Names
    {
        get { return _entries.Names; }
    }

    public void Add(Type enumType, Callback function)
    {
        Entry template = new Entry();
        template.Function = function;
        _entries.Add(enumType, template);
    }

    public void Call(string name)
    {
        Entry entry = _entries.Find(name);
        entry.Function(entry.Id);
    }
}
