/// <summary>
/// One member of a clan as the client last read it.
/// </summary>
public class ClanMember
{
    /// <summary>
    /// Lower values are higher ranks; src promotes with -1 and demotes with +1.
    /// </summary>
    public enum Rank
    {
        Leader,
        CoLeader,
        Elder,
        Member,
    }

    public ClanMember(string playerId, Rank memberRank)
    {
        PlayerId = playerId;
        MemberRank = memberRank;
    }

    public string PlayerId { get; private set; }

    /// <summary>
    /// Follows the stored rank: the clan updates it when it reads its members again.
    /// </summary>
    public Rank MemberRank { get; internal set; }
}
