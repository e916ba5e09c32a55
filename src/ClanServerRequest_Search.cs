/*
 * Step loads the clan directory once and turns each listed id into a Clan through Clan.GetClan. It
 * then returns null until every one of those clans has an answer, so matching starts only when all
 * of them are known. Subclasses decide what matches by overriding Matches. Clans whose Information
 * is not Ready are skipped.
 */
using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// Looks through the clans of the clan directory and keeps, in directory order, at most
/// maxNumResults existing clans that match.
/// </summary>
public abstract class ClanServerRequest_Search : ClanServerRequest_Base
{
    private readonly int _maxNumResults;
    private StorageCache _directory;
    private List<Clan> _candidates;
    private List<Clan> _results;

    protected ClanServerRequest_Search(int maxNumResults)
    {
        _maxNumResults = maxNumResults;
        _results = new List<Clan>();
    }

    public List<Clan> Results
    {
        get { return _results; }
    }

    protected abstract bool Matches(Clan clan);

    protected override bool? Step()
    {
        if (_candidates == null)
        {
            if (_directory == null)
            {
                _directory = ServerAPI_Storage.LoadData(DirectoryTable, DirectoryKey);
            }
            if (!HasAnswer(_directory))
            {
                return null;
            }
            if (_directory.State == ServerAPI_Storage.State.Error)
            {
                return false;
            }

            _candidates = new List<Clan>();
            DatabaseArray ids = _directory.DatabaseObject == null ? null : _directory.DatabaseObject.GetArray(DirectoryIdsKey);
            // A directory with no data or no id list gives no candidates, and Step then returns
            // true with empty results.
            for (int i = 0; ids != null && i < ids.Count; ++i)
            {
                _candidates.Add(Clan.GetClan(ids.GetString(i)));
            }
        }

        foreach (Clan clan in _candidates)
        {
            if (!HasAnswer(clan))
            {
                return null;
            }
        }

        foreach (Clan clan in _candidates)
        {
            // When maxNumResults is 0 or less, nothing is ever added. Otherwise the loop stops as
            // soon as the limit is reached, so later clans in the directory are not checked.
            if (Results.Count >= _maxNumResults)
            {
                break;
            }
            if (clan.Information.Ready && Matches(clan))
            {
                Results.Add(clan);
            }
        }
        return true;
    }
}
