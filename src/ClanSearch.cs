/// <summary>
/// The tools' clan search. It keeps no results of its own: each search request holds what it
/// found.
/// </summary>
public class ClanSearch : Singleton<ClanSearch>
{
    /// <summary>
    /// Called when a clan is disbanded from the tools; there is nothing kept to forget.
    /// </summary>
    public void Reset()
    {
    }
}
