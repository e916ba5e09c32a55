/*
 * Renames a clan by writing the name into the cached information record and committing it, then
 * running a management request and refreshing the clan information.
 */
using UnityEngine;

public class ToolProcess_SetClanName : ToolProcess_ClanModification
{
	private string _name;

	public ToolProcess_SetClanName( string clanId, string name ) : base( clanId )
	{
		_name = name;
	}

	public override string GetUIDescription()
	{
		return "Set Alliance Name";
	}

	protected override void ModifyClan()
	{
		_clan.Information.Cache.DatabaseObject.Set( "Name", _name );
		ServerAPI_Storage.CommitChanges( _clan.Information.Cache );
		
		ClanActionRequest_SetName request = _clanManagement.SetName( _name );
		request.Execute();
		
		_clan.Information.Refresh();
	}
}
