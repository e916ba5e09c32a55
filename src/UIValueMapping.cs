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

    private class Entry
    {
        public int Id;
        public Callback Getter;
        public InstanceCallback InstanceGetter;
        public SetCallback Setter;
        public InstanceSetCallback InstanceSetter;
    }

    private readonly List<string> _names = new List<string>();
    private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();

    public IList<string> Names
    {
        get { return _names.AsReadOnly(); }
    }

    public bool Contains(string name)
    {
        return _entries.ContainsKey(name);
    }

    /// <summary>
    /// A name added again (a subclass mapping a name of its base screen) replaces the earlier one.
    /// </summary>
    public void Add(Type enumType, Callback getter, InstanceCallback instanceGetter, SetCallback setter, InstanceSetCallback instanceSetter)
    {
        string[] names = Enum.GetNames(enumType);
        Array values = Enum.GetValues(enumType);
        for (int i = 0; i < names.Length; i++)
        {
            Entry entry = new Entry();
            entry.Id = Convert.ToInt32(values.GetValue(i));
            entry.Getter = getter;
            entry.InstanceGetter = instanceGetter;
            entry.Setter = setter;
            entry.InstanceSetter = instanceSetter;
            if (!_entries.ContainsKey(names[i]))
            {
                _names.Add(names[i]);
            }
            _entries[names[i]] = entry;
        }
    }

    public float Get(string name, object instance)
    {
        Entry entry = Find(name);
        return (entry.InstanceGetter != null) ? entry.InstanceGetter(instance, entry.Id) : entry.Getter(entry.Id);
    }

    public void Set(string name, object instance, float value)
    {
        Entry entry = Find(name);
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

    private Entry Find(string name)
    {
        Entry entry;
        if (name == null || !_entries.TryGetValue(name, out entry))
        {
            throw new KeyNotFoundException("No value named '" + name + "'");
        }
        return entry;
    }
}
