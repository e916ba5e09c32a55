using System;
using System.Collections.Generic;

/// <summary>
/// The names of one kind of mapping (labels, values, states, sprites, functions or objects), in
/// the order they were added, each with its entry. A name added again (a subclass mapping a name
/// of its base screen) replaces the earlier entry.
/// </summary>
public class UIMappingTable<TEntry> where TEntry : UIMappingEntry
{
    private readonly string _kind;
    private readonly List<string> _names = new List<string>();
    private readonly Dictionary<string, TEntry> _entries = new Dictionary<string, TEntry>();

    public UIMappingTable(string kind)
    {
        _kind = kind;
    }

    public IList<string> Names
    {
        get { return _names.AsReadOnly(); }
    }

    public bool Contains(string name)
    {
        return name != null && _entries.ContainsKey(name);
    }

    /// <summary>
    /// Adds every name of the enum, each with its copy of the template.
    /// </summary>
    public void Add(Type enumType, TEntry template)
    {
        string[] names = Enum.GetNames(enumType);
        Array values = Enum.GetValues(enumType);
        for (int i = 0; i < names.Length; i++)
        {
            if (!_entries.ContainsKey(names[i]))
            {
                _names.Add(names[i]);
            }
            _entries[names[i]] = (TEntry)template.CopyFor(Convert.ToInt32(values.GetValue(i)), i);
        }
    }

    public TEntry Find(string name)
    {
        TEntry entry;
        if (name == null || !_entries.TryGetValue(name, out entry))
        {
            throw new KeyNotFoundException("No " + _kind + " named '" + name + "'");
        }
        return entry;
    }
}
