/// <summary>
/// One member of a clan as the client last read it.
/// </summary>
public class ClanMember
{
    /// <summary>
    /// Lower values are higher ranks; promoting subtracts 1 and demoting adds 1.
    /// </summary>
    public enum Rank
    {
        Leader,
        CoLeader,
        Elder,
        Member,
    }

    private string _playerId;
    private Rank _memberRank;

    public ClanMember(string playerId, Rank memberRank)
    {
        _playerId = playerId;
        _memberRank = memberRank;
    }

    public string PlayerId
    {
        get { return _playerId; }
    }

    /// <summary>
    /// Follows the stored rank: the clan updates it when it reads its members again.
    /// </summary>
    public Rank MemberRank
    {
        get { return _memberRank; }
        internal set { _memberRank = value; }
    }
}
