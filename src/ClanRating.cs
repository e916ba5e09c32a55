/*
 * Rating is worked out again on every read by adding the rating stored in each member entry. A
 * clan that does not exist, a null entry and an entry with no stored rating all add 0. For
 * example, member ratings of 1000 and 1200 give 2200.
 */
using PlayerIOClient;

/// <summary>
/// A clan's standing: the sum of its members' ratings, and the location it plays for.
/// </summary>
public class ClanRating
{
    private readonly Clan _clan;

    public ClanRating(Clan clan)
    {
        _clan = clan;
    }

    public int Rating
    {
        get
        {
            int rating = 0;
            if (_clan.Exists)
            {
                DatabaseArray members = ClanMember_Parser.GetEntries(_clan.Data);
                for (int i = 0; i < members.Count; ++i)
                {
                    DatabaseObject entry = members.GetObject(i);
                    if (entry != null)
                    {
                        rating += entry.GetInt(ClanMember_Parser.RatingKey, 0);
                    }
                }
            }
            return rating;
        }
    }

    public string LocationId
    {
        // With no clan data loaded, this gives an empty string rather than null.
        get { return _clan.Data == null ? string.Empty : _clan.Data.GetString("LocationId", string.Empty); }
    }

    public bool Ready
    {
        get { return _clan.Exists; }
    }
}
