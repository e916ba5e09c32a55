using System;
using System.Collections.Generic;

/// <summary>
/// The object-list mappings of a UIMappings: enum names, each a list of UI objects read by index.
/// The callback gets the list's enum value and the index (and, in the instance form, the screen's
/// InstanceObject first); it returns null past the end of the list.
/// </summary>
public class UIObjectMapping
{
    public delegate UIObjectInterface Callback(int list, int index);
    public delegate UIObjectInterface InstanceCallback(object instance, int list, int index);

    private class Entry : UIMappingEntry
    {
        public Callback Getter;
        public InstanceCallback InstanceGetter;
    }

    private readonly UIMappingTable<Entry> _entries = new UIMappingTable<Entry>("object");

    public IList<string> Names
    {
        get { return _entries.Names; }
    }

    public bool Contains(string name)
    {
        return _entries.Contains(name);
    }

    public void Add(Type enumType, Callback getter, InstanceCallback instanceGetter)
    {
        Entry template = new Entry();
        template.Getter = getter;
        template.InstanceGetter = instanceGetter;
        _entries.Add(enumType, template);
    }

    public UIObjectInterface Get(string name, object instance, int index)
    {
        Entry entry = _entries.Find(name);
        return (entry.InstanceGetter != null) ? entry.InstanceGetter(instance, entry.Id, index) : entry.Getter(entry.Id, index);
    }
}
