/*
 * Stores number bindings per enum type and reads or writes them by name. Add hands one set of
 * callbacks to the shared table, which fills in each entry's Id. Get and Set look up the entry and
 * call the instance form of a callback before the plain form.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The number mappings of a UIMappings: enum names, each with the enum value as id, a getter and
/// an optional setter. Callbacks take either the id, or the screen's InstanceObject and the id.
/// </summary>
public class UIValueMapping
{
    public delegate float Callback(int id);
    public delegate float InstanceCallback(object instance, int id);
    public delegate void SetCallback(int id, float value);
    public delegate void InstanceSetCallback(object instance, int id, float value);

    private class Entry : UIMappingEntry
    {
        public Callback Getter;
        public InstanceCallback InstanceGetter;
        public SetCallback Setter;
        public InstanceSetCallback InstanceSetter;
    }

    private readonly UIMappingTable<Entry> _entries = new UIMappingTable<Entry>("value");

    public IList<string> Names
    {
        get { return _entries.Names; }
    }

    public bool Contains(string name)
    {
        return _entries.Contains(name);
    }

    public void Add(Type enumType, Callback getter, InstanceCallback instanceGetter, SetCallback setter, InstanceSetCallback instanceSetter)
    {
        Entry template = new Entry();
        template.Getter = getter;
        template.InstanceGetter = instanceGetter;
        template.Setter = setter;
        template.InstanceSetter = instanceSetter;
        _entries.Add(enumType, template);
    }

    public float Get(string name, object instance)
    {
        Entry entry = _entries.Find(name);
        // When both getters are given, the instance getter wins and Getter is never called. The
        // plain Getter runs only when InstanceGetter is null.
        return (entry.InstanceGetter != null) ? entry.InstanceGetter(instance, entry.Id) : entry.Getter(entry.Id);
    }

    public void Set(string name, object instance, float value)
    {
        Entry entry = _entries.Find(name);
        // Same order as Get: the instance setter first, then the plain setter. A mapping added
        // with both setters null is read-only, and setting it throws.
        if (entry.InstanceSetter != null)
        {
            entry.InstanceSetter(instance, entry.Id, value);
        }
        else if (entry.Setter != null)
        {
            entry.Setter(entry.Id, value);
        }
        else
        {
            throw new InvalidOperationException("The value '" + name + "' cannot be set");
        }
    }
}
