using System;
using System.Collections.Generic;

/// <summary>
/// The function mappings of a UIMappings: enum names the UI can call, each passing its enum value
/// to the callback.
/// </summary>
public class UIFunctionMapping
{
    public delegate void Callback(int id);

    private readonly List<string> _names = new List<string>();
    private readonly Dictionary<string, KeyValuePair<int, Callback>> _entries = new Dictionary<string, KeyValuePair<int, Callback>>();

    public IList<string> Names
    {
        get { return _names.AsReadOnly(); }
    }

    /// <summary>
    /// A name added again (a subclass mapping a name of its base screen) replaces the earlier one.
    /// </summary>
    public void Add(Type enumType, Callback function)
    {
        string[] names = Enum.GetNames(enumType);
        Array values = Enum.GetValues(enumType);
        for (int i = 0; i < names.Length; i++)
        {
            if (!_entries.ContainsKey(names[i]))
            {
                _names.Add(names[i]);
            }
            _entries[names[i]] = new KeyValuePair<int, Callback>(Convert.ToInt32(values.GetValue(i)), function);
        }
    }

    public void Call(string name)
    {
        KeyValuePair<int, Callback> entry;
        if (name == null || !_entries.TryGetValue(name, out entry))
        {
            throw new KeyNotFoundException("No function named '" + name + "'");
        }
        entry.Value(entry.Key);
    }
}
