using System;
using PlayerIOClient;

/// <summary>
/// One entry of a clan's history (the clan's feed): who posted what, and when. Stored as an
/// object in the clan's "History" array.
/// </summary>
public class ClanHistory_Base
{
    public enum HistoryEntryType
    {
        History_FriendlyBattleMessage,
        History_ReplayShared,
        History_JoinRequest,
    }

    public const string TypeKey = "Type";
    public const string PlayerIdKey = "PlayerId";
    public const string TextKey = "Text";
    public const string TimeKey = "Time";

    public ClanHistory_Base(HistoryEntryType type, string playerId, string text, DateTime time)
    {
        Type = type;
        PlayerId = playerId;
        Text = text;
        Time = time;
    }

    public HistoryEntryType Type { get; private set; }

    public string PlayerId { get; private set; }

    /// <summary>
    /// The message of a friendly battle request, the replay id of a shared replay.
    /// </summary>
    public string Text { get; private set; }

    public DateTime Time { get; private set; }

    /// <summary>
    /// The entry stored in an object, or null when its type is unknown.
    /// </summary>
    public static ClanHistory_Base Parse(DatabaseObject entry)
    {
        string typeName = entry.GetString(TypeKey, string.Empty);
        if (!Enum.IsDefined(typeof(HistoryEntryType), typeName))
        {
            return null;
        }
        HistoryEntryType type = (HistoryEntryType)Enum.Parse(typeof(HistoryEntryType), typeName);
        return new ClanHistory_Base(type, entry.GetString(PlayerIdKey, string.Empty), entry.GetString(TextKey, string.Empty), entry.GetDateTime(TimeKey, DateTime.MinValue));
    }

    public DatabaseObject ToDatabaseObject()
    {
        DatabaseObject entry = new DatabaseObject();
        entry.Set(TypeKey, Type.ToString());
        entry.Set(PlayerIdKey, PlayerId ?? string.Empty);
        entry.Set(TextKey, Text ?? string.Empty);
        entry.Set(TimeKey, Time);
        return entry;
    }
}
