/*
 * Promotes a player one clan rank by subtracting one from the rank value. The leader cannot be
 * promoted and only produces a log message.
 */
using UnityEngine;

/// <summary>
/// This class contains the process to promote a player
/// </summary>
public class ToolProcess_Promote : ToolProcess_PlayerModification
{
    public ToolProcess_Promote(string playerId)
        : base(playerId)
    {
    }

    public override string GetUIDescription()
    {
        return "Promote player in clan";
    }

    protected override void ModifyPlayer(Player player)
    {
        if (player.ClanMemberInfo != null && player.ClanMemberInfo.MemberRank != ClanMember.Rank.Leader)
        {
            // The rank name string, not the enum value, is what the management call receives.
            ClanMember.Rank newRank = player.ClanMemberInfo.MemberRank - 1;
            player.Clan.Management.Promote(player.Id, newRank.ToString());

            // The rank is read again after the Promote request. When it is CoLeader, the current
            // leader's id goes to the tool manager's DemoteLeader.
            if (player.ClanMemberInfo.MemberRank == ClanMember.Rank.CoLeader)
            {
                Player oldLeader = PlayerCache.GetOrAddPlayer(player.Clan.Members.GetLeader().PlayerId);
                Singleton<ToolManager>.Instance.DemoteLeader(player.Clan.Members.GetLeader().PlayerId);
            }
        }
        else if (player.ClanMemberInfo != null && player.ClanMemberInfo.MemberRank == ClanMember.Rank.Leader)
        {
            Debug.Log("You cannot promote the leader of a clan");
        }
    }
}
