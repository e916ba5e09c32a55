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

    private class Entry
    {
        public int Id;
        public Callback Getter;
        public InstanceCallback InstanceGetter;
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
    public void Add(Type enumType, Callback getter, InstanceCallback instanceGetter)
    {
        string[] names = Enum.GetNames(enumType);
        Array values = Enum.GetValues(enumType);
        for (int i = 0; i < names.Length; i++)
        {
            Entry entry = new Entry();
            entry.Id = Convert.ToInt32(values.GetValue(i));
            entry.Getter = getter;
            entry.InstanceGetter = instanceGetter;
            if (!_entries.ContainsKey(names[i]))
            {
                _names.Add(names[i]);
            }
            _entries[names[i]] = entry;
        }
    }

    public UIObjectInterface Get(string name, object instance, int index)
    {
        Entry entry;
        if (name == null || !_entries.TryGetValue(name, out entry))
        {
            throw new KeyNotFoundException("No object named '" + name + "'");
        }
        return (entry.InstanceGetter != null) ? entry.InstanceGetter(instance, entry.Id, index) : entry.Getter(entry.Id, index);
    }
}
