/*
 * Turns one JSON table into calls on a subclass, which reads each entry through typed getters.
 * LoadFromJson parses and checks the whole text, calls Clear, then for each entry stores it in
 * _entry, resets the parsing level, counts NumLevels and calls LoadEntry. Every getter goes
 * through TryGetValue, which picks the element for the current level, and through Text, which
 * gives the same text for 5 and "5". The getters work only inside LoadEntry, since _entry is
 * emptied once the load ends, and a value that will not parse throws InvalidDataException from
 * BadValue.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.Json;

/// <summary>
/// Reads one data table: a JSON array of entries, each an object of key to value. LoadFromJson
/// calls Clear, then LoadEntry once per entry; LoadEntry reads the entry with the getters below.
/// A value may be an array with one element per parsing level: SetParsingLevel(i) picks element
/// i, and NumLevels is the length of the entry's longest array (1 when it has none). A key that
/// is missing, null, or has no element at the current level reads as the default value.
/// </summary>
public abstract class GameDataLoader
{
    /// <summary>
    /// Shared by every table: trailing commas are allowed and JSON comments are skipped, not
    /// rejected.
    /// </summary>
    private static readonly JsonDocumentOptions _jsonOptions = CreateJsonOptions();

    /// <summary>
    /// A default JsonElement has kind Undefined, which TryGetValue treats as being outside a load.
    /// </summary>
    private JsonElement _entry;
    private int _numLevels = 1;
    private int _parsingLevel;

    /// <summary>
    /// The table's name; its file is data/&lt;TableId&gt;.json.
    /// </summary>
    public abstract string TableId();

    /// <summary>
    /// Forgets what earlier loads added.
    /// </summary>
    public virtual void Clear()
    {
    }

    /// <summary>
    /// Reads the current entry.
    /// </summary>
    public abstract void LoadEntry();

    public void LoadFromJson(string json)
    {
        using (JsonDocument document = JsonDocument.Parse(json, _jsonOptions))
        {
            // This check comes before Clear, so a file whose root is not an array leaves the
            // table's earlier data in place.
            if (document.RootElement.ValueKind != JsonValueKind.Array)
            {
                throw new InvalidDataException("Data table " + TableId() + " is not a JSON array");
            }

            // Clear runs once per load. If an entry later fails, whatever LoadEntry added for the
            // entries before it stays loaded.
            Clear();
            try
            {
                foreach (JsonElement entry in document.RootElement.EnumerateArray())
                {
                    if (entry.ValueKind != JsonValueKind.Object)
                    {
                        throw new InvalidDataException("Data table " + TableId() + " has an entry that is not an object");
                    }
                    _entry = entry;
                    _parsingLevel = 0;
                    // Example: {"Cost": [1, 2], "SpawnIds": ["a", "b", "c"]} gives 3 levels. An
                    // entry with no arrays, or only empty ones, keeps 1.
                    _numLevels = 1;
                    foreach (JsonProperty property in entry.EnumerateObject())
                    {
                        if (property.Value.ValueKind == JsonValueKind.Array)
                        {
                            _numLevels = Math.Max(_numLevels, property.Value.GetArrayLength());
                        }
                    }
                    LoadEntry();
                }
            }
            finally
            {
                // After the load, reads throw instead of touching an element of a document that
                // the using block has disposed.
                _entry = default(JsonElement);
                _parsingLevel = 0;
                _numLevels = 1;
            }
        }
    }

    public int NumLevels
    {
        get { return _numLevels; }
    }

    public void SetParsingLevel(int level)
    {
        // Only negative levels are rejected. A level past the end of an array reads as missing,
        // which gives the getter's default.
        if (level < 0)
        {
            throw new ArgumentOutOfRangeException("level");
        }
        _parsingLevel = level;
    }

    public bool HasValue(string id)
    {
        JsonElement value;
        return TryGetValue(id, out value);
    }

    public string GetString(string id)
    {
        return GetString(id, string.Empty);
    }

    public string GetString(string id, string defaultValue)
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return defaultValue;
        }
        return Text(value);
    }

    public int GetInt(string id)
    {
        return GetInt(id, 0);
    }

    public int GetInt(string id, int defaultValue)
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return defaultValue;
        }
        int result;
        // Both 5 and "5" parse here, but 5.0 or 5e2 fail under NumberStyles.Integer and throw.
        if (!int.TryParse(Text(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            throw BadValue(id, value, "a whole number");
        }
        return result;
    }

    public long GetLong(string id)
    {
        return GetLong(id, 0L);
    }

    public long GetLong(string id, long defaultValue)
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return defaultValue;
        }
        long result;
        if (!long.TryParse(Text(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            throw BadValue(id, value, "a whole number");
        }
        return result;
    }

    public float GetFloat(string id, float defaultValue)
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return defaultValue;
        }
        float result;
        // Parsed with the invariant culture, so "1.5" is read the same way whatever the machine's
        // locale.
        if (!float.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            throw BadValue(id, value, "a number");
        }
        return result;
    }

    public FixedFloat GetFixedFloat(string id)
    {
        return GetFixedFloat(id, FixedFloat.Zero);
    }

    /// <summary>
    /// Parsed from the number's text, so the same data gives the same value on every machine.
    /// </summary>
    public FixedFloat GetFixedFloat(string id, FixedFloat defaultValue)
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return defaultValue;
        }
        double check;
        // The double parse only checks the text, so bad data throws the same InvalidDataException
        // as the other getters. FixedFloat.Parse then gets the same text.
        if (!double.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out check))
        {
            throw BadValue(id, value, "a number");
        }
        return FixedFloat.Parse(Text(value));
    }

    public bool GetBool(string id)
    {
        return GetBool(id, false);
    }

    /// <summary>
    /// true/false, as JSON or text, or a number (non-zero is true).
    /// </summary>
    public bool GetBool(string id, bool defaultValue)
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return defaultValue;
        }
        // JSON booleans are read directly. Next, "True" or "false" as text, which bool.TryParse
        // accepts in any case. Last, a number: 0 or "0" is false and 2.5 is true.
        if (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False)
        {
            return value.GetBoolean();
        }
        bool result;
        if (bool.TryParse(Text(value), out result))
        {
            return result;
        }
        double number;
        if (double.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            return number != 0.0;
        }
        throw BadValue(id, value, "true or false");
    }

    /// <summary>
    /// The enum value of that name (exact case), or of that number.
    /// </summary>
    public E GetEnum<E>(string id, E defaultValue) where E : struct, Enum
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return defaultValue;
        }
        string text = Text(value);
        E result;
        // A JSON number must be a whole number naming a defined member, so 3.0, or 9 with no
        // member of value 9, throws.
        if (value.ValueKind == JsonValueKind.Number)
        {
            int number;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && Enum.IsDefined(typeof(E), number))
            {
                return (E)Enum.ToObject(typeof(E), number);
            }
        }
        else if (Enum.TryParse<E>(text, false, out result) && Enum.IsDefined(typeof(E), result))
        {
            // Names are matched case-sensitively. IsDefined also rejects numeric text such as "9"
            // that Enum.TryParse accepts but no member has.
            return result;
        }
        throw BadValue(id, value, "one of " + string.Join(", ", Enum.GetNames(typeof(E))));
    }

    /// <summary>
    /// A date and time in UTC, e.g. "2024-01-31" or "2024-01-31T12:00:00"; DateTime.MinValue when
    /// missing.
    /// </summary>
    public DateTime GetDateTime(string id)
    {
        JsonElement value;
        if (!TryGetValue(id, out value))
        {
            return DateTime.MinValue;
        }
        DateTime result;
        // AssumeUniversal reads a time with no offset as UTC. AdjustToUniversal converts a time
        // with an offset, so 12:00+02:00 gives 10:00 UTC.
        if (!DateTime.TryParse(Text(value), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result))
        {
            throw BadValue(id, value, "a date");
        }
        return result;
    }

    private bool TryGetValue(string id, out JsonElement value)
    {
        value = default(JsonElement);
        // Reached only while LoadFromJson is running an entry.
        if (_entry.ValueKind != JsonValueKind.Object)
        {
            throw new InvalidOperationException("Data table " + TableId() + ": values can only be read while an entry loads");
        }

        JsonElement element;
        if (!_entry.TryGetProperty(id, out element))
        {
            return false;
        }
        // An array gives its element for the current level, while a plain value reads the same at
        // every level. For example, "Cost": [1, 2] at level 2 is missing, but "Cost": 5 gives 5 at
        // any level.
        if (element.ValueKind == JsonValueKind.Array)
        {
            if (_parsingLevel >= element.GetArrayLength())
            {
                return false;
            }
            element = element[_parsingLevel];
        }
        // A null, including one inside an array such as the level-1 element of [3, null, 4],
        // counts as missing and gives the default.
        if (element.ValueKind == JsonValueKind.Null)
        {
            return false;
        }
        value = element;
        return true;
    }

    private static string Text(JsonElement value)
    {
        // Strings lose their quotes. Numbers, booleans, arrays and objects give their raw JSON
        // text.
        return (value.ValueKind == JsonValueKind.String) ? value.GetString() : value.GetRawText();
    }

    private Exception BadValue(string id, JsonElement value, string expected)
    {
        // GetRawText keeps the quotes of a string value, so the message shows the value as it
        // appears in the file.
        return new InvalidDataException("Data table " + TableId() + ": '" + id + "' is " + value.GetRawText() + ", expected " + expected);
    }

    private static JsonDocumentOptions CreateJsonOptions()
    {
        JsonDocumentOptions options = new JsonDocumentOptions();
        options.AllowTrailingCommas = true;
        options.CommentHandling = JsonCommentHandling.Skip;
        return options;
    }
}
