/*
 * Exposes one player's or one local AI opponent's data to the UI mapping system as named states,
 * labels, a progress value, callable functions and child objects. Each of these is looked up by
 * the integer of a private enum. The constructor binds each enum to its resolver, and
 * RegisterUIMappings registers a temporary instance under the category. SetPlayer and SetAI fill
 * the two sources, and only one is set at a time; most resolvers fall back from player to AI and
 * give empty or Disabled when neither applies. Clan actions check CanPromote, CanDemote or CanKick
 * first and, in tools mode, queue the returned request with the tool manager.
 */
using System;
using UnityEngine;
using ClientAPI;
using ClientAPI.Objects;

public class GUIPlayerInfo : UIMappings
{
	public const string MappingCategory = "PlayerInfo";
	
	/// <summary>
	/// Rank names offered for the ClanRank state. GetState returns the rank enum's name, so these
	/// entries must match those names. They run from most senior to least, and the code treats a
	/// lower numeric rank as more senior: promoting subtracts one and demoting adds one.
	/// </summary>
	public static string[] ClanRanks = {"Leader", "CoLeader", "Elder", "Member" };

	private static readonly int _sXPOutofFormat = StringUID.GenerateUID("Player_XPOutOfFormat");
	private static readonly int _sXPMax = StringUID.GenerateUID("Player_XPMax");
	private static readonly int _sLevelFormat = StringUID.GenerateUID("Player_Level");
	private static readonly int _sClanTransfer = StringUID.GenerateUID("AlliancePromoteConfirmation_Message");
	private static readonly int _sLastActiveTime = StringUID.GenerateUID("LastActive_Time");
	private static readonly int _sLastActiveWarning = StringUID.GenerateUID("LastActive_Warning");
	private static readonly int _sLastActiveNow = StringUID.GenerateUID("LastActive_Now");
	/// <summary>
	/// Seven days in seconds (604800). A LastActive age above this uses the warning format instead
	/// of the plain time format.
	/// </summary>
	private const long _sOfflineWarningPeriod = 60 * 60 * 24 * 7;
	
	private static readonly int _sLastActiveHidden = StringUID.GenerateUID("LastActive_Hidden");

	
	/// <summary>
	/// The constructor matches its state lists to these entries by position, so reordering or
	/// inserting an entry here needs the same change there.
	/// </summary>
	private enum States
	{
		DataState,
		CanPromote,
		CanDemote,
		CanKick,
		ClanRank,
		IsAIPlayer,
		IsInClan,
		IsInMyClan,
	};
	
	private enum Labels
	{
		PlayerId,
		Name,
		Level,
		XPOutOf,
		Rating,
		ClanName,
		ClanTransfer,
		Location,
		LastActive,
	}
	
	private enum Values
	{
		XPLevelProgress,
	}
	
	private enum Functions
	{
		ViewPlayer,
		ViewClan,
		Promote,
		Demote,
		KickPlayer,
		ShowGamerCard,
		RefreshReplays,
	}
	
	private enum PlayerObjects
	{
		PlayerStats,
		Clan,
		PlayerCurrency,
		PlayerPurchaseData,
	}
	
	
	
	/// <summary>
	/// SetPlayer clears _ai and SetAI clears _player, so at most one of the two is set.
	/// </summary>
	private Player _player = null;
	private LocalAIDefinition _ai = null;
	
	private GUIPlayerStats _playerStats = new GUIPlayerStats( );
	private GUIPlayerCurrency _playerCurrency = new GUIPlayerCurrency( );
	private GUIPlayerPurchaseData _playerPurchaseData = new GUIPlayerPurchaseData( );
	private GUIClan _clan = new GUIClan( );
	

	public GUIPlayerInfo( )
	{
		// There are eight lists for the eight States entries: four boolean lists, ClanRanks for
		// ClanRank, then three more boolean lists.
		AddStates(
			typeof(States), 
			new string[][]{ 
				BooleanStates, 
				BooleanStates, 
				BooleanStates, 
				BooleanStates, 
				ClanRanks,
				BooleanStates,
				BooleanStates,
				BooleanStates, 
		},
		GetState );
		
		AddLabels( typeof(Labels), GetLabel );
		
		AddValues( typeof(Values), GetValues );
		
		AddFunctions( typeof(Functions), ExecuteFunction );
		
		AddObjects( typeof(PlayerObjects), GetPlayerObject );

	}
	
	public static void RegisterUIMappings()
	{
		GUIPlayerInfo mappings = new GUIPlayerInfo( );
		mappings.RegisterMappings( MappingCategory );
		mappings = null;
	}
	
	private UIObjectInterface GetPlayerObject( int id, int index )
	{
		UIObjectInterface entry = null;
		switch( (PlayerObjects)id )
		{
		case PlayerObjects.PlayerStats:
			entry = _playerStats;
			break;
			
		case PlayerObjects.PlayerPurchaseData:
			entry = _playerPurchaseData;
			break;
			
		case PlayerObjects.PlayerCurrency:
			entry = _playerCurrency;
			break;
			
		// The clan is re-read from the player on every fetch, so a clan change after SetPlayer is
		// picked up. With no player, the ClanObject last set is returned, which SetAI leaves as
		// null.
		case PlayerObjects.Clan:
			if ( _player != null )
			{
				_clan.ClanObject = _player.Clan;
			}
			entry = _clan;
			break;
		}
		
		return entry;
	}
	
	private void ExecuteFunction( int id )
	{
		switch ( (Functions)id )
		{
		// Copies this entry's player into the manager's viewed-player slot. In tools mode that
		// also loads the player's deck, crates and battle history.
		case Functions.ViewPlayer:
			GUIPlayerInfoManager.Instance.SetViewedPlayer (_player);
			break;

		case Functions.ViewClan:
			if (_player != null && _player.Clan != null)
			{
				Singleton<ClanView>.Instance.ViewClan(_player.Clan);
			}
			break;
			
		case Functions.Demote:
			if (CanDemote( ) )
			{
				// Adding one moves a step toward Member, the least senior rank; for example, an
				// Elder becomes a Member. Outside tools mode the returned request is not kept.
				ClanMember.Rank rank = (ClanMember.Rank)((int)_player.ClanMemberInfo.MemberRank + 1);
				string rankName = rank.ToString();
				ClanActionRequest_PromotePlayer clanAction = _player.Clan.Management.SetRank( _player.Id, rankName );
				if ( Game.Instance.ToolsMode )
				{
					Singleton<ToolManager>.Instance.AddClanAction( clanAction, "Demote Player" );
					GUIHelper.SetUIVisible( "ToolsProcessing", true );
				}
			}
			else if( Game.Instance.ToolsMode )
			{
				// Errors are only reported in tools mode. In normal play, a demote that is not
				// allowed does nothing.
				if (_player.ClanMemberInfo.MemberRank == ClanMember.Rank.Leader)
				{
					Singleton<Alert>.Instance.Show( Alert.AlertShownReason.ToolsMistake, "Demote Player Error", "Cannot demote, please Promote another leader", "OK", string.Empty);
				}
				else
				{
					Singleton<Alert>.Instance.Show( Alert.AlertShownReason.ToolsMistake, "Demote Player Error", "Cannot demote this player", "OK", string.Empty);
				}
			}
			break;
			
		case Functions.KickPlayer:
			if ( CanKick( ) )
			{
				ClanActionRequest_Kick clanAction = _player.Clan.Management.Kick( _player.Id );
				// The analytics event is sent whether or not tools mode is on.
				DeltaDNASystem.KickedClanEvent.Send( _player );
				if ( Game.Instance.ToolsMode )
				{
					Singleton<ToolManager>.Instance.AddClanAction( clanAction, "Kick Player" );
					GUIHelper.SetUIVisible( "ToolsProcessing", true );
				}
			}
			else if( Game.Instance.ToolsMode )
			{
				Singleton<Alert>.Instance.Show( Alert.AlertShownReason.ToolsMistake, "Kick Player Error", "Cannot kick this player", "OK", string.Empty);
			}
			break;

		case Functions.Promote:
			if (CanPromote( ) )
			{
				// Subtracting one moves a step toward Leader; for example, a Member becomes an
				// Elder.
				ClanMember.Rank rank = (ClanMember.Rank)((int)_player.ClanMemberInfo.MemberRank - 1);
				string rankName = rank.ToString();
				ClanActionRequest_PromotePlayer clanAction = _player.Clan.Management.SetRank( _player.Id, rankName );
				if ( Game.Instance.ToolsMode )
				{
					Singleton<ToolManager>.Instance.AddClanAction( clanAction, "Promote Player" );
					GUIHelper.SetUIVisible( "ToolsProcessing", true );
				}
				// When the rank still reads CoLeader here, the promotion targets Leader. The
				// current leader, if one is found, is then set to CoLeader in a second request.
				if ( _player.ClanMemberInfo.MemberRank == ClanMember.Rank.CoLeader )
				{
					rankName = ClanMember.Rank.CoLeader.ToString();;
					ClanMember leader = _player.Clan.Members.GetLeader();
					if ( leader != null )
					{
						clanAction = _player.Clan.Management.SetRank( leader.PlayerId, rankName );
						if ( Game.Instance.ToolsMode )
						{
							Singleton<ToolManager>.Instance.AddClanAction( clanAction, "Demote Leader" );
						}
					}
				}
			}
			else if( Game.Instance.ToolsMode )
			{
				Singleton<Alert>.Instance.Show( Alert.AlertShownReason.ToolsMistake, "Promote Player Error", "Cannot promote this player", "OK", string.Empty);
			}
			break;
			
		case Functions.ShowGamerCard:
			if ( _player != null )
			{
				Debug.Log( "ShowGamerCard" );
			}
			break;
			
		case Functions.RefreshReplays:
			if ( _player != null )
			{
				Singleton<PlayerBattleHistory>.Instance.LoadHistory( _player.Id );
			}
			break;
		}
	}
	
	private string GetState( int id )
	{
		string state = string.Empty;
		switch ( (States)id )
		{
		// Enabled once an AI is set or the player's data is Loaded or Saving. GetLabel uses the
		// same test before resolving any label.
		case States.DataState:
			if ( _ai != null || 
				( ( _player != null ) && ( _player.State == Player.DataState.Loaded || _player.State == Player.DataState.Saving ) ) )
			{
				state = GUIMapping.Enabled;
			}
			else
			{
				state = GUIMapping.Disabled;
			}
			break;
			
		case States.CanDemote:
			state = CanDemote( ) ? GUIMapping.Enabled : GUIMapping.Disabled;
			break;
			
		case States.CanKick:
			state = CanKick( ) ? GUIMapping.Enabled : GUIMapping.Disabled;
			break;
			
		case States.CanPromote:
			state = CanPromote( ) ? GUIMapping.Enabled : GUIMapping.Disabled;
			break;
			
		case States.ClanRank:
			ClanMember memberInfo = _player == null ? null : _player.ClanMemberInfo;
			if ( memberInfo != null )
			{
				// Gives the rank enum's name, which matches an entry in ClanRanks. It stays empty
				// when the player has no clan member info.
				state = memberInfo.MemberRank.ToString();
			}
			break;
			
		case States.IsAIPlayer:
			if ( _ai != null )
			{
				state = GUIMapping.Enabled;
			}
			else
			{
				state = GUIMapping.Disabled;
			}
			break;
			
		case States.IsInClan:
			if ((_player != null) && (_player.Clan != null))
			{
				state = GUIMapping.Enabled;
			}
			else
			{
				state = GUIMapping.Disabled;
			}
			break;
			
		case States.IsInMyClan:
			// Enabled only when both the viewed player and the default player have a clan and
			// those two clans compare equal.
			if ((_player != null) && 
				(Singleton<PlayerManager>.Instance.DefaultPlayer != null) && 
				(Singleton<PlayerManager>.Instance.DefaultPlayer.Clan != null) && 
				(_player.Clan == Singleton<PlayerManager>.Instance.DefaultPlayer.Clan))
			{
				state = GUIMapping.Enabled;
			}
			else
			{
				state = GUIMapping.Disabled;
			}
			break;
		}
		
		return state;
	}
	
	private string GetLabel( int label )
	{
		string result = string.Empty;
		// Every label is empty until an AI is set or the player is Loaded or Saving.
		if ( _ai != null || 
			( ( _player != null ) && ( _player.State == Player.DataState.Loaded || _player.State == Player.DataState.Saving ) ) )
		{
			switch ( (Labels)label )
			{
			case Labels.ClanName:
				result = GetClanNameLabel();
				break;
				
			case Labels.ClanTransfer:
				// Fills the promote-confirmation message with the clan name and the player name.
				// Either can be empty, for example when the player is an AI or has no clan.
				result = GUIString.FormatString(_sClanTransfer, GetClanNameLabel(), GetNameLabel());
				break;
			
			case Labels.Location:
				if ( _player != null )
				{
					PlayerLocation playerLocation = GameData<GameData_Location>.Instance.GetPlayerLocation( _player.PlayerRating.LocationId );
					if ( playerLocation != null )
					{
						result = playerLocation.DisplayName;
					}
				}
				break;
				
			case Labels.PlayerId:
				if (_player != null)
				{
					result = _player.Id;
				}
				else if(_ai != null)
				{
					result = _ai.Id;
				}
				break;
				
			case Labels.Name:
				result = GetNameLabel();
				break;
				
			case Labels.Level:
				if (_player != null)
				{
					result = GUIString.FormatString(_sLevelFormat, _player.PlayerInfo.Level.ToString());
				}
				else if(_ai != null)
				{
					result = GUIString.FormatString(_sLevelFormat, _ai.PlayerLevel.ToString());
				}
				break;
			
			case Labels.XPOutOf:
				if ( _player != null )
				{
					// At or above the table's level count, the player is at the maximum level, and
					// the max-XP string is shown instead of a fraction.
					if ( _player.PlayerInfo.Level < GameData<GameData_PlayerXP>.Instance.GetNumLevels() )
					{
						int xp = 0;
						int max = 0;
						// While an XP reward animation runs, the animated value is shown instead
						// of the stored XP.
						if ( Singleton<ValueTickerManager>.Instance.TickerExists( RewardAnimationManager.RewardType.XP ) )
						{
							xp = (int)Singleton<ValueTickerManager>.Instance.GetTickerValue( RewardAnimationManager.RewardType.XP );
							// GetMaxXP is indexed by level minus one. During a level-up animation
							// the stored level has already risen, so the previous level's cap is
							// used. For example, at level 5 with LevelUpTrigger set, max is
							// GetMaxXP(3) rather than GetMaxXP(4).
							max = Singleton<ValueTickerManager>.Instance.LevelUpTrigger ? 
								GameData<GameData_PlayerXP>.Instance.GetMaxXP( _player.PlayerInfo.Level - 2 ) : 
								GameData<GameData_PlayerXP>.Instance.GetMaxXP( _player.PlayerInfo.Level - 1 );
							// This runs inside a label lookup, so reading the label clears the
							// trigger and resets the ticker once the animated XP reaches the cap.
							if(xp >= max)
							{
								Singleton<ValueTickerManager>.Instance.LevelUpTrigger = false;
								Singleton<ValueTickerManager>.Instance.LevelTickerDownToZero(RewardAnimationManager.RewardType.XP);
							}
						}
						else
						{
							xp = _player.PlayerInfo.XP;
							max = GameData<GameData_PlayerXP>.Instance.GetMaxXP( _player.PlayerInfo.Level  - 1 );
						}
						result = GUIString.FormatString( _sXPOutofFormat, GUIString.CommaDelimit( xp ), GUIString.CommaDelimit( max ) );
					}
					else
					{
						result = GUIString.GetString( _sXPMax );
					}
				}
				break;
			
			case Labels.Rating:
				BattleRoom battleRoom = Singleton<BattleManager>.Instance.CurrentGame;
				// The order of preference is a running medal animation, then the match rating
				// during a replay, then the player's current rating, then the AI's display rating.
				if ( Singleton<ValueTickerManager>.Instance.TickerExists( RewardAnimationManager.RewardType.Medals ) )
				{
					result = GUIString.CommaDelimit( (int)Singleton<ValueTickerManager>.Instance.GetTickerValue( RewardAnimationManager.RewardType.Medals ) );
				}
				else if( battleRoom != null && battleRoom.Replay )
				{
					if ( _player != null )
					{
						result = GUIString.CommaDelimit( battleRoom.GetMatchRating( _player.Id ) );
					}
					else if ( _ai != null )
					{
						result = GUIString.CommaDelimit( _ai.DisplayRating );
					}
				}
				else if ( _player != null )
				{
					result = GUIString.CommaDelimit( _player.PlayerRating.RatingValue );
				}
				else if ( _ai != null )
				{
					result = GUIString.CommaDelimit( _ai.DisplayRating );
				}
				break;
				
			case Labels.LastActive:
				if ((_player != null) && (_player.PlayerStats != null) )
				{
					if (!_player.CanSeeOnlinePresence)
					{
						result = GUIString.GetString (_sLastActiveHidden);
					}
					else
					{
						long value = 0;
						// For the default player the value stays 0, which shows the now string.
						if (_player != Singleton<PlayerManager>.Instance.DefaultPlayer)
						{
							// A sighting in the clan room is preferred. Otherwise the age comes
							// from the player's last stats save time.
							if (_player.Clan != null && _player.Clan.Room.HasPlayerBeenSeen(_player.Id))
							{
								TimeSpan lastSeen = TimeManager.Now - _player.Clan.Room.LastOnline(_player.Id);
								value = (long)lastSeen.TotalSeconds;
							}
							else
							{						
								value = (long) ((TimeManager.Now - _player.PlayerStats.SaveTime).TotalSeconds);
							}
						}
						
						// Rounds down to whole minutes: 119 seconds becomes 60 and 59 becomes 0. A
						// zero or negative age shows the now string.
						value = (60 * (value / 60));
						
						if (value <= 0)
						{
							result = GUIString.GetString (_sLastActiveNow);
						}
						else
						{
							// For example, 3600 seconds uses the plain format and 604801 seconds
							// uses the warning format.
							int formatId = (value <= _sOfflineWarningPeriod) ? _sLastActiveTime : _sLastActiveWarning;
							result = GUIString.FormatString( formatId, GUIString.GetFormattedTime( value ) );
						}
					}
				}
				break;
			}
		}
		return result;
	}
	private string GetNameLabel()
	{
		if (_player != null)
		{
			return _player.PlayerInfo.DisplayName;
		}
	    
		if (_ai != null)
		{
			return _ai.DisplayName;
		}
		return string.Empty;
	}
	private string GetClanNameLabel()
	{
		if ((_player != null) && (_player.Clan != null))
		{
			return _player.Clan.Information.Name;
		}
		return string.Empty;
	}
	
	private float GetValues( int value )
	{
		float result = 0.0f;
		// Unlike the labels, this value requires Loaded, so a player in the Saving state gives 0.
		if ( _player != null && _player.State == Player.DataState.Loaded )
		{
			switch( (Values)value )
			{
			case Values.XPLevelProgress:
				int xp = _player.PlayerInfo.XP;
				int max = GameData<GameData_PlayerXP>.Instance.GetMaxXP( _player.PlayerInfo.Level  - 1 );
				// Gives the fraction of the current level's XP cap; for example, 250 of 1000 gives
				// 0.25. The result is then clamped by ClampNormalisedAnimation.
				result = (float)xp / (float)max;
				result = GUIHelper.ClampNormalisedAnimation( result );
				break;
			}
		}
		
		return result;
	}
	
	private bool CanPromote()
	{
		bool result = false;
		if( _player != null && _player.ClanMemberInfo != null )
		{
			// In tools mode, any rank below Leader can be promoted. The permission check that
			// follows can only turn the result on, never off.
			if (Game.Instance.ToolsMode)
			{
				if( _player.ClanMemberInfo.MemberRank > ClanMember.Rank.Leader )
				{
					result = true;
				}
			}
			
			if ( ClanPermissions.CanModifyRanks( _player ))
			{
				// A viewer who is Leader may promote any target that passes the permission check.
				// Any other viewer needs the target to be more than one step below them, so the
				// promoted target still ranks below the viewer. For example, a CoLeader can raise
				// a Member to Elder, but an Elder cannot.
				if(Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank == ClanMember.Rank.Leader)
				{
					result = true;
				}
				else if( _player.ClanMemberInfo.MemberRank > Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank + 1 )
			    {
					result = true;
			    }
			}
		}
		return result;
	}
	
	private bool CanKick()
	{
		bool result = false;
		if( _player != null && _player.ClanMemberInfo != null )
		{
			// Normally this needs permission to modify members, the same clan and a target less
			// senior than the viewer. Tools mode replaces this result entirely: anyone except the
			// leader can be kicked.
			if (ClanPermissions.CanModifyMembers() && 
				(Singleton<PlayerManager>.Instance.DefaultPlayer.Clan == _player.Clan) &&
				(_player.ClanMemberInfo.MemberRank > Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank))
			{
				result = true;
			}
			if (Game.Instance.ToolsMode)
			{
				result = _player.ClanMemberInfo.MemberRank != ClanMember.Rank.Leader;
			}
		}
		return result;
	}
	private bool CanDemote()
	{
		bool result = false;
		if( _player != null && _player.ClanMemberInfo != null )
		{
			int lowestLevel = (int)ClanMember.Rank.Member;
			// Only ranks above Member can be demoted. The leader is never demotable, even in tools
			// mode; ExecuteFunction then asks the user to promote another leader instead.
			if ( Game.Instance.ToolsMode || ClanPermissions.CanModifyRanks( _player ))
			{
				if( (int)_player.ClanMemberInfo.MemberRank < lowestLevel )
				{
					result = true;
				}
			}
			if(_player.ClanMemberInfo.MemberRank == ClanMember.Rank.Leader)
			{
				result = false;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Also passes the player to the stats, currency and purchase-data objects. A null player
	/// clears the clan object.
	/// </summary>
	public void SetPlayer( Player player )
	{
		_ai = null;
		_player = player;
		if (player != null)
		{
			_clan.ClanObject = player.Clan;
		}
		else
		{
			_clan.ClanObject = null;
		}
		_playerCurrency.SetPlayer( player );
		_playerStats.SetPlayer( _player );
		_playerPurchaseData.SetPlayer( player );
	}

	/// <summary>
	/// The clan object is cleared, but the stats, currency and purchase-data objects keep whatever
	/// player they were last given.
	/// </summary>
	public void SetAI( LocalAIDefinition ai )
	{
		_player = null;
		_ai = ai;
		_clan.ClanObject = null;
	}
	
	public void SetPlayerId( string id, Clan clanObject = null )
	{
		// PlayerCache returns the cached player for the id or adds a new one. A given clan is
		// attached before SetPlayer, so the clan object is set from it.
		Player player = PlayerCache.GetOrAddPlayer( id );
		if ((player != null) && (clanObject != null) )
		{
			player.SetClan( clanObject );
		}
		SetPlayer( player );
	}
	
	public Player PlayerObject
	{
		get
		{
			return _player;
		}
	}
	
	public GUIClanCustomisation Customisation
	{
		get
		{
			return _clan.Customisation;
		}
	}
}
