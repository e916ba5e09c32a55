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

    private HistoryEntryType _type;
    private string _playerId;
    private string _text;
    private DateTime _time;

    public ClanHistory_Base(HistoryEntryType type, string playerId, string text, DateTime time)
    {
        _type = type;
        _playerId = playerId;
        _text = text;
        _time = time;
    }

    public HistoryEntryType Type
    {
        get { return _type; }
    }

    public string PlayerId
    {
        get { return _playerId; }
    }

    /// <summary>
    /// The message of a friendly battle request, the replay id of a shared replay.
    /// </summary>
    public string Text
    {
        get { return _text; }
    }

    public DateTime Time
    {
        get { return _time; }
    }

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
        entry.Set(PlayerIdKey, PlayerId == null ? string.Empty : PlayerId);
        entry.Set(TextKey, Text == null ? string.Empty : Text);
        entry.Set(TimeKey, Time);
        return entry;
    }
}
