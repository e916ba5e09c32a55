using System.Collections.Generic;

/// <summary>
/// The clans the last clan search found.
/// </summary>
public class ClanSearch : Singleton<ClanSearch>
{
    /// <summary>
    /// Forgets the results, e.g. after one of them was disbanded.
    /// </summary>
    public void Reset()
    {
    }

    internal void SetResults(List<Clan> results)
    {
    }
}
