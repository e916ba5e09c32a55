using PlayerIOClient;

/// <summary>
/// Ends the clan: every member is out of it and the stored clan is marked disbanded. Asked by a
/// player, only the clan's leader may do it; the tools (no player) always may.
/// </summary>
public class ClanActionRequest_Disband : ClanActionRequest_Base
{
    private readonly string _requesterId;

    public ClanActionRequest_Disband(Clan clan, string requesterId) : base(clan)
    {
        _requesterId = requesterId;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        if (_requesterId != null)
        {
            DatabaseObject requester = ClanMember_Parser.FindEntry(clanData, _requesterId);
            if (requester == null || ClanMember_Parser.Parse(requester).MemberRank != ClanMember.Rank.Leader)
            {
                return false;
            }
        }

        DatabaseArray members = ClanMember_Parser.GetEntries(clanData);
        for (int i = 0; i < members.Count; ++i)
        {
            DatabaseObject member = members.GetObject(i);
            if (member != null)
            {
                string playerId = member.GetString(ClanMember_Parser.PlayerIdKey, string.Empty);
                Clan.SetMembership(playerId, string.Empty);
                Clan.SetPlayerClan(playerId, null);
            }
        }

        clanData.Set(ClanMember_Parser.MembersKey, new DatabaseArray());
        clanData.Set("Disbanded", true);
        return true;
    }
}
