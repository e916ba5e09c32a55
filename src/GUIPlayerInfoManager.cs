/// <summary>
/// Holds three GUIPlayerInfo entries and hands them to the UI mapping system as child objects: the
/// local player, the enemy (either a player or a local AI) and a player being viewed. Setting the
/// enemy also points its clan customisation at the local player's and sets its default alliance
/// colour to 0. In tools mode, setting the viewed player also loads that player's deck, crates and
/// battle history. The class also resolves the name-change prompt state and the app-rating
/// function.
/// </summary>
public class GUIPlayerInfoManager : UIMappings
{
	public const string MappingCategory = "PlayerInfoManager";
	
	private enum States
	{
		NeedToChangePlayerName,
	};
	
	private enum Objects
	{
		LocalPlayer,
		EnemyPlayer,
		ViewedPlayer,
	};
	
	private enum Functions
	{
		DisplayAppRatingPopup,
	}
	
	private GUIPlayerInfo _localPlayer = new GUIPlayerInfo( );
	private GUIPlayerInfo _enemyPlayer = new GUIPlayerInfo( );
	private GUIPlayerInfo _viewedPlayer = new GUIPlayerInfo( );

	/// <summary>
	/// GUIPlayerInfo's ViewPlayer function reads this to fill the viewed-player slot.
	/// </summary>
	public static GUIPlayerInfoManager Instance = null;
	
	public static readonly int _sPlayer_DefaultName = StringUID.GenerateUID("Player_DefaultName");

	
	public GUIPlayerInfoManager( )
	{
		AddObjects( typeof(Objects), GetObjectEntry );
		
		AddFunctions(typeof(Functions), ExecuteFunction );
		
		AddStates( typeof(States), 
			GetBooleanStateTable<States>( ), 
			GetState );
	}
	
	public static void RegisterUIMappings()
	{
		GUIPlayerInfoManager mappings = new GUIPlayerInfoManager( );
		mappings.RegisterMappings( MappingCategory );
		mappings = null;
	}

	public void SetLocalPlayer( Player player )
	{
		_localPlayer.SetPlayer( player );
	}
	
	public void SetEnemyPlayer( Player player )
	{
		_enemyPlayer.SetPlayer( player );
		// Links the enemy's customisation to the local player's, so that conflicts with the local
		// player's customisation are avoided.
		_enemyPlayer.Customisation.DefaultAllianceColour = 0.0f;
		_enemyPlayer.Customisation.AvoidConflictsWith = _localPlayer.Customisation;
	}
	
	public void SetEnemyAI( LocalAIDefinition ai )
	{
		_enemyPlayer.SetAI( ai );
		_enemyPlayer.Customisation.DefaultAllianceColour = 0.0f;
		_enemyPlayer.Customisation.AvoidConflictsWith = _localPlayer.Customisation;
	}
	
	public void SetViewedPlayer( Player player )
	{
		_viewedPlayer.SetPlayer( player );
		// The extra loading only happens in tools mode, and only for a non-null player.
		if ( Game.Instance.ToolsMode &&
			player != null )
		{
			Singleton<PlayerSearchTool>.Instance.LastViewedPlayer = player;
			//Tools
			GUIPlayerDeck.Instance.SyncCards( player );
			Singleton<CrateManager>.Instance.PlayerData = player.CrateData;
			GUICrateManager.Instance.SyncCrates( );
			Singleton<PlayerBattleHistory>.Instance.LoadHistory( player.Id );
		}
	}
	
	private UIObjectInterface GetObjectEntry( int list, int index )
	{
		UIObjectInterface entry = null;
		switch ( (Objects)list )
		{
		case Objects.LocalPlayer:
			entry = _localPlayer;
			break;
			
		case Objects.EnemyPlayer:
			entry = _enemyPlayer;
			break;
			
		case Objects.ViewedPlayer:
			entry = _viewedPlayer;
			break;
		}
		
		return entry;
	}
	
	private string GetState( int state )
	{
		string result = string.Empty;
		switch ( (States)state )
		{
		case States.NeedToChangePlayerName:
			// Requires a local player to be set, because PlayerObject is dereferenced without a
			// check. Enabled only when the player still uses the default alias and the display
			// name equals the localized default name.
			if ( _localPlayer.PlayerObject.PlayerInfo.UseDefaultAlias && _localPlayer.PlayerObject.PlayerInfo.DisplayName == GUIString.GetString( _sPlayer_DefaultName ) )
			{
				result = GUIMapping.Enabled;
			}
			else
			{
				result = GUIMapping.Disabled;
			}
			break;
		}
		return result;
	}
	
	private void ExecuteFunction( int id )
	{
		switch ( (Functions)id )
		{
		case Functions.DisplayAppRatingPopup:
			// A review is only requested when an app-rating instance exists and reports that the
			// app can be rated.
			if(AppRatingManager.AppRatingInstance != null)
			{
				if(AppRatingManager.AppRatingInstance.CanRateApp)
				{
					AppRatingManager.AppRatingInstance.AskForReview();
				}
			}
			break;
		}
	}
	
	public GUIPlayerInfo LocalPlayer
	{
		get
		{
			return _localPlayer;
		}
	}
	
	public GUIPlayerInfo EnemyPlayer
	{
		get
		{
			return _enemyPlayer;
		}
	}
	
	public GUIPlayerInfo ViewedPlayer
	{
		get
		{
			return _viewedPlayer;
		}
	}
}
