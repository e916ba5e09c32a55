/*
 * Apply works on the clan's loaded data. It finds the player's member entry and refuses when there
 * is none or when the entry parses as Leader rank. Otherwise it deletes the entry and clears both
 * the player's membership and the player's clan link.
 */
using PlayerIOClient;

/// <summary>
/// Removes a member other than the leader from the clan.
/// </summary>
public class ClanActionRequest_Kick : ClanActionRequest_Base
{
    private readonly string _playerId;

    public ClanActionRequest_Kick(Clan clan, string playerId) : base(clan)
    {
        _playerId = playerId;
    }

    protected override bool Apply(DatabaseObject clanData)
    {
        DatabaseObject entry = ClanMember_Parser.FindEntry(clanData, _playerId);
        if (entry == null || ClanMember_Parser.Parse(entry).MemberRank == ClanMember.Rank.Leader)
        {
            // Returning false leaves the clan data unchanged.
            return false;
        }

        ClanMember_Parser.RemoveEntry(clanData, _playerId);
        Clan.SetMembership(_playerId, string.Empty);
        Clan.SetPlayerClan(_playerId, null);
        return true;
    }
}
