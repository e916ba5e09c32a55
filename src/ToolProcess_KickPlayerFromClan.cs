/*
 * Links a UI execute action to kicking the player currently being viewed, and defines the tool
 * process that carries out the kick. The UI side reads the viewed player's id and passes it to the
 * tool manager's KickPlayerFromClan.
 */
using UnityEngine;

public class GUIToolProcess_KickPlayerFromClan : UIMappings
{
	public const string MappingCategory = "ToolProcess_KickPlayerFromClan";

	private enum Functions
	{
		Execute
	}

	public GUIToolProcess_KickPlayerFromClan()
	{
		// Registers every Functions value with ExecuteFunction, which gets that value back as an
		// int id.
		AddFunctions(typeof(Functions),
			ExecuteFunction);
	}

	public static void RegisterUIMappings()
	{
		GUIToolProcess_KickPlayerFromClan mappings = new GUIToolProcess_KickPlayerFromClan();
		mappings.RegisterMappings(MappingCategory);
	}

	
	void ExecuteFunction( int id )
	{
		Functions function = (Functions) id;
		switch( function )
		{
		case Functions.Execute:
            {
                string playerId = GUIPlayerInfoManager.Instance.ViewedPlayer.PlayerObject.Id;
                Singleton<ToolManager>.Instance.KickPlayerFromClan(playerId);
            }
			break;
		}

	}
}





public class ToolProcess_KickPlayerFromClan : ToolProcess_PlayerModification
{
	public ToolProcess_KickPlayerFromClan( string playerId ) : base( playerId )
	{
	}

	public override string GetUIDescription()
	{
		return "Kick player from clan";
	}

	protected override void ModifyPlayer( Player player )
	{
		// Leaders and players without clan member info are left untouched. The analytics event is
		// sent only after a kick.
		if( player.ClanMemberInfo != null && player.ClanMemberInfo.MemberRank != ClanMember.Rank.Leader )
		{
			player.Clan.Management.Kick( player.Id );
			DeltaDNASystem.KickedClanEvent.Send( player );
		}
	}
}
