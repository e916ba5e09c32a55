using PlayerIOClient;

/// <summary>
/// A clan's history as stored in its "History" array, oldest first; it keeps the latest
/// MaxEntries entries.
/// </summary>
public class ClanHistory
{
    public const string HistoryKey = "History";
    public const int MaxEntries = 50;

    private readonly Clan _clan;

    public ClanHistory(Clan clan)
    {
        _clan = clan;
    }

    /// <summary>
    /// The player's index-th entry of the given type (0 is the oldest), or null when there is none.
    /// </summary>
    public ClanHistory_Base GetMessage(string playerId, ClanHistory_Base.HistoryEntryType type, int index)
    {
        if (!_clan.Exists || !_clan.Data.Contains(HistoryKey))
        {
            return null;
        }

        DatabaseArray entries = _clan.Data.GetArray(HistoryKey);
        int found = 0;
        for (int i = 0; entries != null && i < entries.Count; ++i)
        {
            DatabaseObject stored = entries.GetObject(i);
            ClanHistory_Base entry = stored == null ? null : ClanHistory_Base.Parse(stored);
            if (entry != null && entry.Type == type && entry.PlayerId == playerId)
            {
                if (found == index)
                {
                    return entry;
                }
                found++;
            }
        }
        return null;
    }

    /// <summary>
    /// Appends the entry to the stored clan object, dropping the oldest beyond MaxEntries.
    /// </summary>
    internal static void AddEntry(DatabaseObject clanData, ClanHistory_Base entry)
    {
        DatabaseArray entries = clanData.Contains(HistoryKey) ? clanData.GetArray(HistoryKey) : null;
        int count = entries == null ? 0 : entries.Count;
        int first = count + 1 > MaxEntries ? count + 1 - MaxEntries : 0;

        DatabaseArray updated = new DatabaseArray();
        for (int i = first; i < count; ++i)
        {
            updated.Add(entries.GetObject(i));
        }
        updated.Add(entry.ToDatabaseObject());
        clanData.Set(HistoryKey, updated);
    }
}
