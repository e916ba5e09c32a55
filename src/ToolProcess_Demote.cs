/*
 * Demotes a player one clan rank by adding one to the rank value, so lower values stand for higher
 * ranks; the base class supplies the player to ModifyPlayer.
 */
using UnityEngine;

/// <summary>
/// This class contains the process to demote a player
/// </summary>
public class ToolProcess_Demote : ToolProcess_PlayerModification
{	
	/// <summary>
	/// When false, a leader keeps its rank and only a log message is written.
	/// </summary>
	bool _demoteLeader;

	public ToolProcess_Demote( string playerId ) : base( playerId )
	{
		_demoteLeader = false;
	}
	
	public ToolProcess_Demote( string playerId, bool demoteLeader ) : base( playerId )
	{
		_demoteLeader = demoteLeader;
	}

	public override string GetUIDescription()
	{
		return "Demote player in clan";
	}

	protected override void ModifyPlayer( Player player )
	{
        if (player.ClanMemberInfo != null)
        {
            if (player.ClanMemberInfo.MemberRank == ClanMember.Rank.Leader && _demoteLeader == false)
            {
                Debug.Log("Cannot demote the leader. Please promote a co-leader instead.");
            }
            else if (player.ClanMemberInfo.MemberRank < ClanMember.Rank.Member)
            {
                // A rank below Member moves one step toward Member; Member itself fails the check
                // and stays unchanged.
                ClanMember.Rank newRank = player.ClanMemberInfo.MemberRank + 1;

                player.Clan.Management.Promote(player.Id, newRank.ToString());
            }
        }
	}
}
