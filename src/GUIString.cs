using System;
using System.Globalization;

/// <summary>
/// Text helpers for the UI: strings of the "UI" table, formatted strings, numbers and durations.
/// </summary>
public static class GUIString
{
    public static readonly int _sUICode = StringUID.GenerateUID("UI");

    public static string GetString(int id)
    {
        return GetString(_sUICode, id);
    }

    public static string GetString(int tableId, int id)
    {
        return Singleton<LocalisationManager>.Instance.GetTable(tableId).GetString(id);
    }

    /// <summary>
    /// The UI string with its {0}, {1}, ... replaced by args.
    /// </summary>
    public static string FormatString(int id, params string[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, GetString(id), (object[])args);
    }

    /// <summary>
    /// 1234567 gives "1,234,567".
    /// </summary>
    public static string CommaDelimit(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A duration in its two largest units: "2d 03h", "1h 05m", "3m 20s", "45s". Negative
    /// durations show as "0s".
    /// </summary>
    public static string GetFormattedTime(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        long days = seconds / 86400;
        long hours = (seconds / 3600) % 24;
        long minutes = (seconds / 60) % 60;
        long secs = seconds % 60;

        if (days > 0)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}d {1:00}h", days, hours);
        }
        if (hours > 0)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}h {1:00}m", hours, minutes);
        }
        if (minutes > 0)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}m {1:00}s", minutes, secs);
        }
        return string.Format(CultureInfo.InvariantCulture, "{0}s", secs);
    }
}
