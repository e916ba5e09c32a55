/*
 * Exposes a battle entity's GUIDisplay to the UI mapping system under the "GUIDisplay" category,
 * as named states, labels, numeric values and list objects for health bars, deploy progress, camo,
 * fortification, ammo and taunts. Every constructor call goes through SetupMappingTable: the first
 * call registers each enum with its callback and allowed strings and then stores the built tables
 * in the static fields, and later calls copy those tables into the new instance. The callbacks
 * receive the bound object and an enum ordinal, cast the object to GUIDisplay and read its entity,
 * and many of them also read the current BattleRoom from BattleManager.
 */
using UnityEngine;

/// <summary>
/// Integration class that goes in charge of autogenerating the mappings file for GUIDisplay objects
/// </summary>
public class GUIDisplayMappings : UIMappings
{
	/// <summary>
	/// Category name that RegisterUIMappings hands to RegisterMappings.
	/// </summary>
	public const string				MappingCategory = "GUIDisplay";
	
	// Cached mappings shared by all instances
	private static UIStringMapping		_stringMappings;
	/// <summary>
	/// These fields are filled in the order of GetMappingCache's out parameters and handed back in
	/// the same order to SetMappingsFromCache.
	/// </summary>
	private static UIValueMapping		_valueMappings;
	private static UIStringMapping		_stateMappings;
	private static UIStringMapping		_spriteMappings;
	private static UIFunctionMapping	_functionMappings;
	private static UIObjectMapping		_objectMappings;
	
	#region Constructor
	
	/// <summary>
	/// Setup runs before InstanceObject is assigned and never reads the instance, so
	/// RegisterUIMappings can pass null here.
	/// </summary>
	public GUIDisplayMappings(GUIDisplay instance) 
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
	/// The rows are in EntityStates order (EntityType, FortificationEntityType, Type), and each row
	/// lists every string the matching GetEntityState case can return; a new return string belongs
	/// in its row.
	/// </summary>
	private static string[][]		AllowedEntityStates = new string[][]{
															new string[]{"Unit", "Bunker", "Warship"},
															new string[]{"Unit", "Bunker", "Warship", "Unattached"},
															new string[]{"Deploying", "Unit", "UnitNoHPBar", "Bunker", "Warship", "FortifyUnit", "FortifyBunker", "Camouflaged", "None"},
	};
		
	/// <summary>
	/// Define the states we are registering
	/// </summary>
	public enum DisplayStates : int
	{
		/// <summary>
		/// Registered through GetBooleanStateTable, and GetDisplayState has a case for every member
		/// returning "Enabled" or "Disabled"; a member added without a case would get an empty
		/// string.
		/// </summary>
		Deploying,
		DisplayHealth,
		DisplayHealthValue,
		DisplayUnitLevel,
		SpawnAgro,
		SpawnStar,
		SideSpawnedCamo,
		SideRevealedCamo,
		Camo,
		CamoRevealed,
		CommandPointsGenerated,
		
		IsFortification,
		IsFortified,
		
		HasLimitedAmmo,
		
		Taunting,
	};
		
	/// <summary>
	/// Answered by GetTeamState with one of the two strings in AllowedTeamStates.
	/// </summary>
	public enum TeamStates : int
	{
		Team,
	};
	
	/// <summary>
	/// Answered by GetDisplayString as text labels.
	/// </summary>
	public enum DisplayStrings : int
	{
		CurrentHealth,
		Level,
	};
	
	/// <summary>
	/// Answered by GetDisplayValue as floats.
	/// </summary>
	public enum DisplayValues : int
	{		
		CurrentHealthScale,		
		CurrentFortificationScale,
		DeployScale,
		TeamColour,
		MaxAmmo,
		CurrentAmmo,
	};
	
	public enum EntityStates : int
	{
		EntityType,
		FortificationEntityType,
		Type,
	};
	
	/// <summary>
	/// Answered by GetListObject, which ignores the index argument.
	/// </summary>
	public enum Lists : int
	{
		PlayerTaunt,
	};
	
	// Guard to ensure that the mappings are setup only once!
	private static bool				_mappingSetup = false;
	
	public static void RegisterUIMappings()
	{
		// The null instance is enough here, because the constructor has already built or copied
		// the tables before RegisterMappings reads them.
		GUIDisplayMappings mapping = new GUIDisplayMappings(null);
		mapping.RegisterMappings(MappingCategory);
		mapping = null;
	}
	
	private static void SetupMappingTable(UIMappings mappingObject)
	{
		if (!_mappingSetup)
		{
			// The flag is raised before the Add calls, so every later constructor takes the cache
			// branch instead.
			_mappingSetup = true;
			mappingObject.AddStates(typeof(EntityStates), AllowedEntityStates, GetEntityState);
			mappingObject.AddStates(typeof(DisplayStates), GetBooleanStateTable<DisplayStates>(), GetDisplayState);
			mappingObject.AddStates(typeof(TeamStates), AllowedTeamStates, GetTeamState);
			
			mappingObject.AddLabels(typeof(DisplayStrings), GetDisplayString, null);
			mappingObject.AddValues(typeof(DisplayValues), GetDisplayValue, null);
		
			mappingObject.AddObjects(typeof(Lists), GetListObject);
			
			// Captures the tables this first instance just built so later instances can reuse
			// them.
			mappingObject.GetMappingCache(out _stringMappings, out _valueMappings, out _stateMappings, out _spriteMappings, out _functionMappings, out _objectMappings);
		}
		else
		{
			// Later instances skip all Add calls and only receive the tables cached by the first
			// instance.
			mappingObject.SetMappingsFromCache(_stringMappings, _valueMappings, _stateMappings, _spriteMappings, _functionMappings, _objectMappings);
		}
	}

	/// <summary>
	/// String accessors, handle string string values using the an enum as the value to be passed in
	/// The required enum needs to be defined above for this to work
	/// </summary>
	private static string GetDisplayString(object objectValue, int value)
	{
		GUIDisplay guiDisplay = (GUIDisplay)objectValue;
		string str = string.Empty;
		
				
		// Values outside DisplayStrings fall through and return an empty label.
		switch ((DisplayStrings)value)
		{
			case DisplayStrings.CurrentHealth:
				if (guiDisplay.entity.Health != null)
				{
					// Health is rounded up, so 12.1 shows as "13" and a sliver of health never
					// displays as 0; with no Health component the label stays empty.
					int health = Mathf.CeilToInt((float)guiDisplay.entity.Health.CurrentHealth);
					str = health.ToString ();
				}
				break;
			case DisplayStrings.Level:
				str = guiDisplay.entity.LevelPlugin.Level.ToString ();
				break;
		}
		
		return str;
	}
	
	private static UIObjectInterface GetListObject(object objectValue, int value, int index)
	{
		GUIDisplay guiDisplay = (GUIDisplay)objectValue;
		UIObjectInterface uiObject = null;
		
		// Any value other than PlayerTaunt returns null.
		switch ((Lists)value)
		{
			case Lists.PlayerTaunt:
				uiObject = GUIBattleTauntManager.Instance.GetPlayerTaunt(guiDisplay.entity.Owner.Player);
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
		GUIDisplay guiDisplay = (GUIDisplay)objectValue;
		float val = 0;
		
		// Every case that is skipped or whose guard fails returns 0.
		switch ((DisplayValues)value)
		{
			case DisplayValues.CurrentHealthScale:
				if (guiDisplay.entity.IsAlive)
				{		
					// A dead entity skips this and reports an empty bar of 0.
					val = GUIHelper.ClampNormalisedAnimation((float)guiDisplay.entity.Health.CurrentHealthScale);
				}
				break;
			case DisplayValues.CurrentFortificationScale:
				// Both the entity and its fortification must be alive, otherwise the fortification
				// bar is 0.
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.Health.Fortification != null && guiDisplay.entity.Health.Fortification.IsAlive)
				{
					val = GUIHelper.ClampNormalisedAnimation((float)guiDisplay.entity.Health.Fortification.Health.CurrentHealthScale);
				}
				break;
			case DisplayValues.DeployScale:			
				if (guiDisplay.entity.Deploy != null)
				{
					val = GUIHelper.ClampNormalisedAnimation((float)guiDisplay.entity.Deploy.TimeLeftScale);
			}
				break;
			case DisplayValues.TeamColour:
			{
				// Colours are chosen relative to the viewer: the entity's side is compared with
				// the local player's side, not with a fixed team.
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				if (guiDisplay.entity.Side == game.LocalPlayerSide)
				{
					val = GUIPlayerInfoManager.Instance.LocalPlayer.Customisation.TeamColour;
				}
				else
				{
					val = GUIPlayerInfoManager.Instance.EnemyPlayer.Customisation.TeamColour;
				}

				break;
			}

			case DisplayValues.MaxAmmo:
				// Entities without LimitedAmmo report 0 for both ammo values.
				if (guiDisplay.entity.LimitedAmmo != null)
				{
					val = guiDisplay.entity.LimitedAmmo.Definition.MaxAmmo;
				}
				break;
			
			case DisplayValues.CurrentAmmo:
				if (guiDisplay.entity.LimitedAmmo != null)
				{
					val = guiDisplay.entity.LimitedAmmo.CurrentAmmo;
				}
				break;
		}
		
		return val;
	}
	
	/// <summary>
	/// State accessors, return a boolean enum state
	/// The required enum needs to be defined above for this to work
	/// </summary>
	private static string GetEntityState(object objectValue, int id)
	{
		GUIDisplay guiDisplay = (GUIDisplay)objectValue;
		string retVal = string.Empty;
		
		switch ((EntityStates)id)
		{
			case EntityStates.EntityType:
				// Towers split on CrownTower into "Warship" or "Bunker"; anything without a
				// TowerDefinition is "Unit".
				if (guiDisplay.entity.Definition.TowerDefinition != null)
				{
					if (guiDisplay.entity.Definition.TowerDefinition.CrownTower)
					{
						retVal = "Warship";
					}
					else
					{
						retVal = "Bunker";
					}
				}
				else
				{
					retVal = "Unit";
				}
				break;
			case EntityStates.FortificationEntityType:
				// Stays "Unattached" unless the entity is alive and has a fortification, in which
				// case it gets the same classification as EntityType.
				retVal = "Unattached";
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.Health.Fortification != null)
				{
					if (guiDisplay.entity.Definition.TowerDefinition != null)
					{
						if (guiDisplay.entity.Definition.TowerDefinition.CrownTower)
						{
							retVal = "Warship";
						}
						else
						{
							retVal = "Bunker";
						}
					}
					else
					{
						retVal = "Unit";
					}
				}
				break;
			case EntityStates.Type:
			{
				// Dead entities, and camouflaged enemies outside a replay, stay "None".
				retVal = "None";
				
				if (guiDisplay.entity.IsAlive)
				{
					BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

					// The branches below are checked in priority order: deploying, camouflaged,
					// fortified, tower, plain unit.
					if (!guiDisplay.entity.HasCamo || guiDisplay.entity.Side == game.LocalPlayerSide || game.Replay)
					{
						if (guiDisplay.entity.Deploy != null && !guiDisplay.entity.Deploy.IsDeployed && guiDisplay.entity.Deploy.IsDeployVisible)
						{
							retVal = "Deploying";
						}
						else if (guiDisplay.entity.HasCamo)
						{
							retVal = "Camouflaged";
						}
						else if(guiDisplay.entity.Health.Fortification != null)
						{
							if (guiDisplay.entity.Definition.TowerDefinition != null)
							{
								retVal = "FortifyBunker";
							}
							else
							{
								retVal = "FortifyUnit";
							}
						}
						else if (guiDisplay.entity.Definition.TowerDefinition != null)
						{
							// A tower of the local side at full health stays "None", while an
							// enemy tower shows "Warship" or "Bunker" even when undamaged.
							if (!guiDisplay.entity.IsMaxHealth || guiDisplay.entity.Side != game.LocalPlayerSide)
							{
								if (guiDisplay.entity.Definition.TowerDefinition.CrownTower)
								{
									retVal = "Warship";
								}
								else
								{
									retVal = "Bunker";
								}
							}
						}
						else if (!guiDisplay.entity.IsMaxHealth || guiDisplay.entity.LimitedAmmo != null)
						{
							// A non-tower entity gets the full "Unit" look when it is damaged or
							// carries limited ammo.
							retVal = "Unit";
						}
						else if (guiDisplay.entity.Side != game.LocalPlayerSide || game.Replay)
						{
							// A full-health unit without ammo becomes "UnitNoHPBar" only for the
							// enemy side or in a replay; the local side's undamaged units stay
							// "None".
							retVal = "UnitNoHPBar";
						}
					}
				}
				
				break;
			}
		}
		
		return retVal;
	}
	
	private static string GetDisplayState(object objectValue, int value)
	{
		GUIDisplay guiDisplay = (GUIDisplay)objectValue;
		string str = string.Empty;
		
		switch ((DisplayStates)value)
		{
			case DisplayStates.Deploying:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				// Uses the same visibility test as the "Deploying" branch of GetEntityState, so
				// the two stay in agreement.
				if (guiDisplay.entity.Deploy != null && !guiDisplay.entity.Deploy.IsDeployed && guiDisplay.entity.Deploy.IsDeployVisible && (!guiDisplay.entity.HasCamo || guiDisplay.entity.Side == game.LocalPlayerSide || game.Replay))
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.DisplayHealth:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				// Shown for visible, alive entities that are damaged; an enemy tower is also shown
				// at full health.
				if (guiDisplay.entity.IsAlive && (!guiDisplay.entity.HasCamo || guiDisplay.entity.Side == game.LocalPlayerSide || game.Replay) && (guiDisplay.entity.Health.CurrentHealth != guiDisplay.entity.Health.MaxHealth || (guiDisplay.entity.Tower != null && guiDisplay.entity.Side != game.LocalPlayerSide)))
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.DisplayHealthValue:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				// Only towers qualify, and a local tower qualifies only once it is damaged or
				// fortified.
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.Tower != null && (guiDisplay.entity.Side != game.LocalPlayerSide || guiDisplay.entity.Health.CurrentHealth != guiDisplay.entity.Health.MaxHealth || guiDisplay.entity.Health.Fortification != null))
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
		case DisplayStates.DisplayUnitLevel:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				// Example: an enemy unit at full health without camo is Enabled; once damaged it
				// is Disabled, because the health display takes over.
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.Tower == null && ((!guiDisplay.entity.HasCamo && guiDisplay.entity.Side != game.LocalPlayerSide) || game.Replay) && guiDisplay.entity.Health.CurrentHealth == guiDisplay.entity.Health.MaxHealth)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.SpawnAgro:
			{
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.GUIDisplay.SpawningAgro && !guiDisplay.entity.HasCamo)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				break;
			}
		
			case DisplayStates.SpawnStar:
			{
				// Unlike most cases there is no IsAlive check: a tower at zero or lower health in
				// a ranked multiplayer match lights this up, and a missing current game simply
				// gives Disabled.
				if (guiDisplay.entity.Definition.TowerDefinition != null
					&& Singleton<BattleManager>.Instance.CurrentGame != null
					&& Singleton<BattleManager>.Instance.CurrentGame.MatchType == BattleRoom.GameType.MultiplayerRanked
					&& guiDisplay.entity.Health != null
					&& guiDisplay.entity.Health.CurrentHealth <= FixedFloat.Zero)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				break;
			}
			
			case DisplayStates.SideSpawnedCamo:
			{
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.GUIDisplay.SideCamoSpawn)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.SideRevealedCamo:
			{
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.GUIDisplay.SideCamoReveal)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.Camo:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				if (guiDisplay.entity.IsAlive && guiDisplay.entity.HasCamo && (guiDisplay.entity.Side == game.LocalPlayerSide || game.Replay))
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.CamoRevealed:
			{
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.Camo != null && guiDisplay.entity.Camo.CamoReveal)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			
			case DisplayStates.CommandPointsGenerated:
			{
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.CommandPointGenerator != null && guiDisplay.entity.CommandPointGenerator.CommandPointsTriggered)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			
			case DisplayStates.IsFortification:
			{
				// Tests whether the entity itself has the Fortify component, regardless of whether
				// it is alive.
				if (guiDisplay.entity.Fortify != null)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.IsFortified:
			{
				if (guiDisplay.entity.IsAlive && guiDisplay.entity.Health.Fortification != null && guiDisplay.entity.Health.Fortification.IsAlive)
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
			case DisplayStates.Taunting:
			{
				// Only a crown tower whose owning player is currently taunting, according to
				// GUIBattleTauntManager, is Enabled.
				if (guiDisplay.entity.Tower != null && guiDisplay.entity.Tower.Definition.CrownTower && GUIBattleTauntManager.Instance.IsTaunting(guiDisplay.entity.Owner.Player))
				{
					str = "Enabled";
				}
				else
				{
					str = "Disabled";
				}
				
				break;
			}
		
			case DisplayStates.HasLimitedAmmo:
			{
				// Ammo is hidden while the entity is still deploying and shown once deployed or if
				// it has no Deploy component.
				if (guiDisplay.entity.LimitedAmmo != null && (guiDisplay.entity.Deploy == null || guiDisplay.entity.Deploy.IsDeployed) && guiDisplay.entity.IsAlive)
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
		GUIDisplay guiDisplay = (GUIDisplay)objectValue;
		string retVal = string.Empty;

		switch ((TeamStates)value)
		{
			case TeamStates.Team:
			{
				BattleRoom game = Singleton<BattleManager>.Instance.CurrentGame;

				// "Team1" is always the local player's side, so both viewers see their own
				// entities as Team1.
				if (guiDisplay.entity.Side == game.LocalPlayerSide)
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
