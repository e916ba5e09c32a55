/*
 * Sets a clan's description in the cached information record and commits it, then runs a
 * management request, and finally refreshes the clan information.
 */
using UnityEngine;

public class ToolProcess_SetClanDescription : ToolProcess_ClanModification
{
	private string _description;

	public ToolProcess_SetClanDescription( string clanId, string description ) : base( clanId )
	{
		_description = description;
	}

	public override string GetUIDescription()
	{
		return "Set Alliance Description";
	}

	protected override void ModifyClan()
	{
		_clan.Information.Cache.DatabaseObject.Set( "Description", _description );
		ServerAPI_Storage.CommitChanges( _clan.Information.Cache );
		
		ClanActionRequest_SetDescription request = _clanManagement.SetDescription( _description );
		request.Execute();
		
		_clan.Information.Refresh();
	}
}
