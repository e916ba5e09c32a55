using UnityEngine;

/// <summary>
/// Integration class that goes in charge of autogenerating the mappings file for GUITaunt objects
/// </summary>
public class GUITauntMappings : UIMappings
{
	public const string				MappingCategory = "GUITaunt";
	
	// Cached mappings shared by all instances
	private static UIStringMapping		_stringMappings;
	private static UIValueMapping		_valueMappings;
	private static UIStringMapping		_stateMappings;
	private static UIStringMapping		_spriteMappings;
	private static UIFunctionMapping	_functionMappings;
	private static UIObjectMapping		_objectMappings;
	
	#region Constructor
	
	public GUITauntMappings(GUITaunt instance) 
	{
		// Setup the mapping table if required
		SetupMappingTable(this);			
		// Setup the instance
		InstanceObject = instance;
	}
	
	#endregion
	
	#region Callbacks
	
	// An array containing the list of allowed state setups
	private static string[][]		AllowedTeamStates = new string[][]{
															new string[]{"Team1", "Team2"},
	};
	/// <summary>
	/// This array is not passed to AddStates in this class.
	/// </summary>
	private static string[][]		AllowedEntityStates = new string[][]{
															new string[]{"Unit", "Bunker", "Warship"},
															new string[]{"Unit", "Bunker", "Warship", "Unattached"},
	};
		
	/// <summary>
	/// Define the states we are registering
	/// </summary>
	public enum DisplayStates : int
	{
		Taunting,
	};
		
	public enum TeamStates : int
	{
		Team,
	};
	
	public enum DisplayValues : int
	{
		TeamColour,
	};

	public enum Lists : int
	{
		PlayerTaunt,
	};
	
	// Guard to ensure that the mappings are setup only once!
	private static bool				_mappingSetup = false;
	
	public static void RegisterUIMappings()
	{
		// The null instance serves only to register the category. The getters dereference their
		// instance, so they must never run on it.
		GUITauntMappings mapping = new GUITauntMappings(null);
		mapping.RegisterMappings(MappingCategory);
		mapping = null;
	}
	
	private static void SetupMappingTable(UIMappings mappingObject)
	{
		// Only the first instance builds the tables and fills the static cache. Later instances
		// copy from it, so the cache must be filled before the flag is read again.
		if (!_mappingSetup)
		{
			_mappingSetup = true;
			// Each DisplayStates value is registered as a two-way boolean state. GetDisplayState
			// must return one of the strings in that table.
			mappingObject.AddStates(typeof(DisplayStates), GetBooleanStateTable<DisplayStates>(), GetDisplayState);
			mappingObject.AddStates(typeof(TeamStates), AllowedTeamStates, GetTeamState);
			mappingObject.AddValues(typeof(DisplayValues), GetDisplayValue, null);
		
			mappingObject.AddObjects(typeof(Lists), GetListObject);
			
			mappingObject.GetMappingCache(out _stringMappings, out _valueMappings, out _stateMappings, out _spriteMappings, out _functionMappings, out _objectMappings);
		}
		else
		{
			mappingObject.SetMappingsFromCache(_stringMappings, _valueMappings, _stateMappings, _spriteMappings, _functionMappings, _objectMappings);
		}
	}
	
	private static UIObjectInterface GetListObject(object objectValue, int value, int index)
	{
		GUITaunt guiTaunt = (GUITaunt)objectValue;
		UIObjectInterface uiObject = null;
		
		switch ((Lists)value)
		{
			case Lists.PlayerTaunt:
				// The taunt shown belongs to the entity's owner, not to the local player.
				uiObject = GUIBattleTauntManager.Instance.GetPlayerTaunt(guiTaunt.entity.Owner.Player);
				break;
		}
		return uiObject;
	}
	
	/// <summary>
	/// Value accessors, direct number value translation from an enum
	/// The required enum needs to be defined above for this to work
	/// </summary>
	private static float GetDisplayValue(object objectValue, int value)
	{
		GUITaunt guiTaunt = (GUITaunt)objectValue;
		float val = 0;
		
		switch ((DisplayValues)value)
		{
			case DisplayValues.TeamColour:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				// The colour is relative to the viewer: the local side always uses the local
				// player's colour.
				if (guiTaunt.entity.Side == game.LocalPlayerSide)
				{
					val = GUIPlayerInfoManager.Instance.LocalPlayer.Customisation.TeamColour;
				}
				else
				{
					val = GUIPlayerInfoManager.Instance.EnemyPlayer.Customisation.TeamColour;
				}

				break;
			}
		}
		
		return val;
	}
	
	/// <summary>
	/// State accessors, return a boolean enum state
	/// The required enum needs to be defined above for this to work
	/// </summary>
	private static string GetDisplayState(object objectValue, int value)
	{
		GUITaunt guiTaunt = (GUITaunt)objectValue;
		string str = string.Empty;
		
		switch ((DisplayStates)value)
		{
			case DisplayStates.Taunting:
			{
				// Only crown towers show a taunt. Non-tower entities fall through to "Disabled"
				// without reaching the taunt manager.
				if (guiTaunt.entity.Tower != null && guiTaunt.entity.Tower.Definition.CrownTower && GUIBattleTauntManager.Instance.IsTaunting(guiTaunt.entity.Owner.Player))
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
		}
		
		return str;
	}
	
	private static string GetTeamState(object objectValue, int value)
	{
		GUITaunt guiTaunt = (GUITaunt)objectValue;
		string retVal = string.Empty;

		switch ((TeamStates)value)
		{
			case TeamStates.Team:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				// "Team1" always means the local side. Both clients see themselves as Team1.
				if (guiTaunt.entity.Side == game.LocalPlayerSide)
				{
					retVal = "Team1";
				}
				else
				{
					retVal = "Team2";
				}

				break;
			}
		}
		
		return retVal;
	}
	

	#endregion
}
