using PlayerIOClient;

/// <summary>
/// A member leaves the clan. A leaving leader hands the lead to the highest ranked member left
/// (the earliest in the list among equals); the last member to leave disbands the clan.
/// </summary>
public class ClanActionRequest_Leave : ClanActionRequest_Base
{
    private readonly string _playerId;

    public ClanActionRequest_Leave(Clan clan, string playerId) : base(clan)
    {
        _playerId = playerId;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        DatabaseObject entry = ClanMember_Parser.FindEntry(clanData, _playerId);
        if (entry == null)
        {
            return false;
        }

        bool wasLeader = ClanMember_Parser.Parse(entry).MemberRank == ClanMember.Rank.Leader;
        ClanMember_Parser.RemoveEntry(clanData, _playerId);

        DatabaseArray members = ClanMember_Parser.GetEntries(clanData);
        if (members.Count == 0)
        {
            clanData.Set("Disbanded", true);
        }
        else if (wasLeader)
        {
            DatabaseObject successor = null;
            ClanMember.Rank best = ClanMember.Rank.Member;
            for (int i = 0; i < members.Count; ++i)
            {
                DatabaseObject member = members.GetObject(i);
                ClanMember.Rank rank = ClanMember_Parser.Parse(member).MemberRank;
                if (successor == null || rank < best)
                {
                    successor = member;
                    best = rank;
                }
            }
            successor.Set(ClanMember_Parser.RankKey, ClanMember.Rank.Leader.ToString());
        }

        Clan.SetMembership(_playerId, string.Empty);
        Clan.SetPlayerClan(_playerId, null);
        return true;
    }
}
