using PlayerIOClient;

/// <summary>
/// Gives a member a new rank (up or down). Handing over leadership is two of these: the new
/// leader's and the old leader's.
/// </summary>
public class ClanActionRequest_PromotePlayer : ClanActionRequest_Base
{
    private readonly string _playerId;
    private readonly string _rankName;

    public ClanActionRequest_PromotePlayer(Clan clan, string playerId, string rankName) : base(clan)
    {
        _playerId = playerId;
        _rankName = rankName;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        ClanMember.Rank rank;
        DatabaseObject entry = ClanMember_Parser.FindEntry(clanData, _playerId);
        if (entry == null || !ClanMember_Parser.TryParseRank(_rankName, out rank))
        {
            return false;
        }
        entry.Set(ClanMember_Parser.RankKey, rank.ToString());
        return true;
    }
}
