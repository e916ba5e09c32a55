/*
 * Keeps preferences in one in-memory dictionary shared for the run; ints and strings share one key
 * space, so setting either type under a key replaces the other.
 */
using System.Collections.Generic;

/// <summary>
/// The game's preferences on this device, kept for the run.
/// </summary>
public static class DrPlayerPrefs
{
    private static Dictionary<string, object> _values = new Dictionary<string, object>();

    public static void SetInt(string key, int value)
    {
        _values[key] = value;
    }

    public static int GetInt(string key, int defaultValue)
    {
        object value;
        // A key holding the other type gives the default, e.g. after SetString("a", "5"),
        // GetInt("a", 0) returns 0.
        return (_values.TryGetValue(key, out value) && value is int) ? (int)value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        _values[key] = value;
    }

    public static string GetString(string key, string defaultValue)
    {
        object value;
        return (_values.TryGetValue(key, out value) && value is string) ? (string)value : defaultValue;
    }
}
