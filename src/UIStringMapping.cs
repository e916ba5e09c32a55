using System;
using System.Collections.Generic;

/// <summary>
/// The string mappings of one kind (labels, states or sprites) of a UIMappings: enum names, each
/// with the enum value as id, a getter, an optional setter and, for states, the allowed values.
/// Callbacks take either the id, or the reading screen's InstanceObject and the id.
/// </summary>
public class UIStringMapping
{
    public delegate string Callback(int id);
    public delegate string InstanceCallback(object instance, int id);
    public delegate void SetStringCallback(int id, string value);
    public delegate void InstanceSetStringCallback(object instance, int id, string value);

    private class Entry : UIMappingEntry
    {
        public string[] AllowedValues;
        public Callback Getter;
        public InstanceCallback InstanceGetter;
        public SetStringCallback Setter;
        public InstanceSetStringCallback InstanceSetter;
        public string[][] AllowedValueRows;

        // The copy gets the name's row of allowed values.
        public override UIMappingEntry CopyFor(int id, int index)
        {
            Entry entry = (Entry)base.CopyFor(id, index);
            entry.AllowedValues = (AllowedValueRows != null && index < AllowedValueRows.Length) ? AllowedValueRows[index] : null;
            return entry;
        }
    }

    private readonly string _kind;
    private readonly UIMappingTable<Entry> _entries;

    public UIStringMapping(string kind)
    {
        _kind = kind;
        _entries = new UIMappingTable<Entry>(kind);
    }

    public IList<string> Names
    {
        get { return _entries.Names; }
    }

    /// <summary>
    /// Adds every name of the enum. allowedValues holds one row per enum value, in enum order; a
    /// missing row (or a null table) leaves that name unchecked.
    /// </summary>
    public void Add(Type enumType, Callback getter, InstanceCallback instanceGetter, SetStringCallback setter, InstanceSetStringCallback instanceSetter, string[][] allowedValues)
    {
        Entry template = new Entry();
        template.AllowedValueRows = allowedValues;
        template.Getter = getter;
        template.InstanceGetter = instanceGetter;
        template.Setter = setter;
        template.InstanceSetter = instanceSetter;
        _entries.Add(enumType, template);
    }

    /// <summary>
    /// Reads the mapping. A value outside the allowed values throws; an empty value (no state) is
    /// always allowed.
    /// </summary>
    public string Get(string name, object instance)
    {
        Entry entry = _entries.Find(name);
        string value = (entry.InstanceGetter != null) ? entry.InstanceGetter(instance, entry.Id) : entry.Getter(entry.Id);
        if (entry.AllowedValues != null && !string.IsNullOrEmpty(value) && Array.IndexOf(entry.AllowedValues, value) < 0)
        {
            throw new InvalidOperationException("The " + _kind + " '" + name + "' is '" + value + "', not one of: " + string.Join(", ", entry.AllowedValues));
        }
        return value;
    }

    public void Set(string name, object instance, string value)
    {
        Entry entry = _entries.Find(name);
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
            throw new InvalidOperationException("The " + _kind + " '" + name + "' cannot be set");
        }
    }
}
