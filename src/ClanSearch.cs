using System.Collections.Generic;

/// <summary>
/// The clans the last clan search found.
/// </summary>
public class ClanSearch : Singleton<ClanSearch>
{
    private List<Clan> _results = new List<Clan>();

    /// <summary>
    /// Forgets the results, e.g. after one of them was disbanded.
    /// </summary>
    public void Reset()
    {
        _results = new List<Clan>();
    }

    internal void SetResults(List<Clan> results)
    {
        _results = new List<Clan>(results);
    }
}
