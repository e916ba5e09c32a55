/// <summary>
/// A clan's properties as stored on the server (name, description, entry rules).
/// </summary>
public class ClanInformation
{
    private readonly Clan _clan;

    public ClanInformation(Clan clan)
    {
        _clan = clan;
    }

    /// <summary>
    /// The clan's stored object; changes to it reach the server through ServerAPI_Storage.CommitChanges.
    /// </summary>
    public StorageCache Cache
    {
        get { return _clan.Cache; }
    }

    public string Id
    {
        get { return _clan.Id; }
    }

    public string Name
    {
        get { return _clan.Data == null ? string.Empty : _clan.Data.GetString("Name", string.Empty); }
    }

    public string Description
    {
        get { return _clan.Data == null ? string.Empty : _clan.Data.GetString("Description", string.Empty); }
    }

    public int NumMembers
    {
        get { return _clan.Members.Count; }
    }

    public int RatingRequired
    {
        get { return _clan.Data == null ? 0 : _clan.Data.GetInt("RatingRequired", 0); }
    }

    /// <summary>
    /// Anyone meeting the required rating joins at once; a closed clan takes join requests.
    /// </summary>
    public bool Open
    {
        get { return _clan.Data != null && _clan.Data.GetBool("Open", false); }
    }

    public bool InviteOnly
    {
        get { return _clan.Data != null && _clan.Data.GetBool("InviteOnly", false); }
    }

    /// <summary>
    /// Loaded, and the server holds the clan (not disbanded).
    /// </summary>
    public bool Ready
    {
        get { return _clan.Exists; }
    }

    /// <summary>
    /// Fetches a fresh copy of the clan from the server.
    /// </summary>
    public void Refresh()
    {
        _clan.Reload();
    }
}
