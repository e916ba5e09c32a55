using System.Collections.Generic;

/// <summary>
/// One table of translated strings, looked up by the StringUID of the string's key.
/// </summary>
public class LocalisationTable
{
    private readonly string _name;
    private readonly Dictionary<int, string> _strings = new Dictionary<int, string>();

    public LocalisationTable(string name, IDictionary<string, string> strings)
    {
        _name = name;
        foreach (KeyValuePair<string, string> pair in strings)
        {
            int uid = StringUID.GenerateUID(pair.Key);
            if (_strings.ContainsKey(uid))
            {
                throw new System.IO.InvalidDataException("String key '" + pair.Key + "' of table '" + name + "' has the same id as another key");
            }
            _strings.Add(uid, pair.Value);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when the table has no string with this id.
    /// </summary>
    public string GetString(int id)
    {
        string text;
        if (!_strings.TryGetValue(id, out text))
        {
            throw new KeyNotFoundException("No string '" + StringUID.Describe(id) + "' in localisation table '" + _name + "'");
        }
        return text;
    }
}
