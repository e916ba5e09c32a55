/*
 * Binds one clan to the UI mapping system: the constructor registers the members of each enum with
 * the getter, setter or executor callback that serves them. Reads come from the assigned clan
 * until the user edits something. The first edit copies all five editable fields (description,
 * required rating, location, open and invite-only flags) into a PendingValues object, which
 * shadows the clan from then on. SaveChanges sends that copy through the clan's management calls
 * and drops it, and assigning a different clan also drops it.
 */
using UnityEngine;

public class GUIClan : UIMappings
{
	/// <summary>
	/// Enum of value names that are mapped to functions.
	/// </summary> 
	enum Functions
	{
		/// <summary>
		/// The int ids handed to the callbacks are cast straight to these members, so reordering
		/// them changes which id reaches which case.
		/// </summary>
		Apply,
		Leave,
		Disband,
		View,
		IncreaseRequiredRating,
		DecreaseRequiredRating,
		SaveChanges,
		SetType,
		ChangeLocation,
	}

	/// <summary>
	/// Value names that are mapped to labels.
	/// </summary>
	enum Labels
	{
		ClanName,
		ClanRating,
		ClanDescription,
		ClanMemberCount,
		ClanLocation,
		ClanRatingRequirement,
		ClanType,
		ClanDonations,
		ClanId,
		ClanCurrentLeader,
	}

	/// <summary>
	/// Value names that are mapped to values.
	/// </summary>
	enum Values
	{
		ClanRatingRequirement,
	}

	/// <summary>
	/// Value names that are mapped to mappable objects.
	/// </summary>
	enum Objects
	{
		Customisation,
	}

	/// <summary>
	/// Names of values that are mapped to states.
	/// </summary>
	enum States
	{
		/// <summary>
		/// Each member is paired by position with a state-name array in the constructor:
		/// True/False, then Open/Closed/InviteOnly, then True/False.
		/// </summary>
		PlayerClan,
		ClanTypeState,
		PlayerMeetsMinimumRating,
	}

	/// <summary>
	/// The constructor. Adds all the value mappings to the inspector.
	/// </summary>
	public GUIClan() : base()
	{
		AddValues(typeof(Values), GetValues, SetValues);
		AddLabels(typeof(Labels), GetLabel, SetLabel);
		AddFunctions(typeof(Functions), ExecuteFunction);
		// The order of this array must match the order of the States members.
		AddStates(typeof(States), new string[][] { _trueFalseStates, _clanTypeStates, _trueFalseStates }, GetState);
		AddObjects(typeof(Objects), GetObjectEntry);
	}
	
	/// <summary>
	/// Ids of localized string keys, computed once per type and used with GUIString.
	/// </summary>
	static readonly int _sClanMemberCountId = StringUID.GenerateUID("ClanMemberCount");
	static readonly int _sClanOpenId = StringUID.GenerateUID("ClanOpen");
	static readonly int _sClanClosedId = StringUID.GenerateUID("ClanClosed");
	static readonly int _sClanInviteOnlyId = StringUID.GenerateUID("ClanInviteOnly");

	/// <summary>
	/// Step for the required-rating buttons and the grid that typed-in ratings are rounded to.
	/// </summary>
	const int _ratingQuantization = 100;

	string[] _trueFalseStates = new string[] { "True","False" };
	string[] _clanTypeStates = new string[] { "Open", "Closed", "InviteOnly" };

	public GUIClanCustomisation Customisation { get { return _customisation; } }

	public const string MappingCategory = "Clan";
	
	private Clan _clanObject;
	/// <summary>
	/// Null means there are no unsaved edits, and the Pending properties then read the clan
	/// directly.
	/// </summary>
	private GUIClan.PendingValues _pendingValues;

	/// <summary>
	/// Together with _currentLeader, this caches the leader lookup, so PlayerCache is only queried
	/// when the leader's id changes.
	/// </summary>
	private string _currentLeaderID = string.Empty;
	private Player _currentLeader;

	private GUIClanCustomisation _customisation = new GUIClanCustomisation();

	/// <summary>
	/// Registers the value mappings for this object with ui inspector system.
	/// </summary>
	static public void RegisterUIMappings()
	{
		var instance = new GUIClan();
		instance.RegisterMappings(MappingCategory);
	}
	
	/// <summary>
	/// Gets the value state for the given state value id.
	/// </summary>
	/// <param name="id">State.</param>
	float GetValues(int id)
	{
		// Unknown ids yield 0.
		float value = 0f;
		Values valueId = (Values)id;
		switch (valueId)
		{
		case Values.ClanRatingRequirement:
			value = PendingRequiredRating;
			break;
		}
		return value;
	}

	/// <summary>
	/// Sets the value for the given value name.
	/// </summary>
	/// <param name="id">State.</param>
	void SetValues(int id, float value)
	{
		Values valueId = (Values)id;
		switch (valueId)
		{
		case Values.ClanRatingRequirement:
			// Rounds to the nearest multiple, never below 0. For example, 1249 becomes 1200, 1250
			// becomes 1300, and -30 or -180 give 0.
			PendingRequiredRating = System.Math.Max(0, _ratingQuantization * (int)((value / _ratingQuantization) + .5f)); // Round to nearest multiple of _ratingQuantization
			break;
		}
	}

	//Update Clan description
	void SetLabel(int id, string newLabel)
	{
		// Only the description is editable here, and the new text goes into the pending edits, not
		// the clan; other label ids are ignored.
		Labels labelId = (Labels)id;
		switch (labelId)
		{
		case Labels.ClanDescription:
			PendingDescription = newLabel;
			break;
		}
	}

	/// <summary>
	/// Callback for the text filter requested in SaveChanges; it writes the filtered text to the
	/// default player's clan if that player has one.
	/// </summary>
	void SetClanDescription( string filteredString )
	{
		Clan clan = Singleton<PlayerManager>.Instance.DefaultPlayer.Clan;
		if( clan != null )
		{
			clan.Management.SetDescription( filteredString );
		}
	}

	/// <summary>
	/// Gets the string value for the given label id.
	/// </summary>
	/// <param name="id">Label id.</param>
	string GetLabel(int id)
	{
		// With no clan, or for an unknown id, the label is empty.
		string text = string.Empty;

		// Before anything, we first must check to make sure our clan is not null
		if (_clanObject == null)
		{
			return text;
		}

		Labels label = (Labels)id;
		switch (label)
		{
		case Labels.ClanName:
			// The name and the description stay empty unless the user has user-generated-content
			// permission.
			if (GalviTro.User.HasUserGeneratedContentPermissions)
			{
				text = _clanObject.Information.Name;
			}
			break;
		case Labels.ClanRating:
			text = GUIString.CommaDelimit(_clanObject.Rating.Rating);
			break;
		case Labels.ClanDescription:
			if (GalviTro.User.HasUserGeneratedContentPermissions)
			{
				text = PendingDescription;
			}
			break;
		case Labels.ClanMemberCount:
			
			int numMembers = _clanObject.Information.NumMembers;
			int maxMembers = _clanObject.Members.MaxMembers;
			text = GUIString.FormatString( _sClanMemberCountId, numMembers.ToString(), maxMembers.ToString());
			break;
		case Labels.ClanLocation:			
			// Now, get the locations name
			string locationId = PendingLocationID;
			PlayerLocation location = GameData<GameData_Location>.Instance.GetPlayerLocation(locationId);
			if (location != null)
			{
				text = location.DisplayName;
			}
			break;
		case Labels.ClanRatingRequirement:
			text = GUIString.CommaDelimit(PendingRequiredRating);
			break;
		case Labels.ClanType:
			// Invite-only is tested first, so it wins even if the open flag is also set.
			if (PendingClanStatusInviteOnly)
			{
				text = GUIString.GetString(_sClanInviteOnlyId);
			}
			else
			{
				if (PendingClanStatusOpen)
				{
					text = GUIString.GetString(_sClanOpenId);
				}
				else
				{
					text = GUIString.GetString(_sClanClosedId);
				}
			}
			break;
		case Labels.ClanDonations:

			break;
		case Labels.ClanId:
			{
				text = _clanObject.Information.Id;
			}
			break;
		case Labels.ClanCurrentLeader:
			text = ClanCurrentLeaderName();
			break;
		}
		return text;
	}

	UIObjectInterface GetObjectEntry(int objectId, int index)
	{
        UIObjectInterface entry = null;
        Objects stateValue = (Objects)objectId;
        switch (stateValue)
        {
        case Objects.Customisation:
        {
            if (_clanObject != null)
            {
                // The customisation data is refreshed from the current clan on each fetch.
                _customisation.ClanCustomisationData = _clanObject.Customisation;
            }

            entry = _customisation;
        }
        break;
        }

        return entry;
	}

	/// <summary>
	/// Gets the String for the given state value id.
	/// </summary>
	/// <param name="id">State.</param>
	string GetState(int id)
	{
		string state = string.Empty;
		switch ((States)id)
		{
		case States.PlayerClan:
			// When no clan is set and the player has no clan, both sides are null and the state is
			// True.
			if (_clanObject == Singleton<PlayerManager>.Instance.DefaultPlayer.Clan)
			{
				state = "True";
			}
			else
			{
				state = "False";
			}
			break;
		case States.ClanTypeState:
			if (_clanObject != null)
			{
				// Open is tested before invite-only here; with no clan the state stays empty.
				if (PendingClanStatusOpen)
				{
					state = "Open";
				}
				else if (PendingClanStatusInviteOnly)
				{
					state = "InviteOnly";
				}
				else
				{
					state = "Closed";
				}
			}
			break;
		case States.PlayerMeetsMinimumRating:
			// Compares against the pending rating, so the indicator follows unsaved edits.
			if (_clanObject != null && (Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerRating.RatingValue >= PendingRequiredRating))
			{
				state = "True";
			}
			else
			{
				state = "False";
			}
			break;
		}
		return state;
	}

	/// <summary>
	/// Execute a given function id.
	/// </summary>
	/// <param name="id">Identifier.</param>
	void ExecuteFunction(int id)
	{
		switch ((Functions)id)
		{
		case Functions.Apply:
			Singleton<PlayerClanState>.Instance.Apply(_clanObject);
			break;
		case Functions.Leave:
			{
				if (Singleton<PlayerManager>.Instance.DefaultPlayer.Clan != null)
				{
					Singleton<PlayerManager>.Instance.DefaultPlayer.Clan.Management.Leave();
				}
			}
			break;
		case Functions.Disband:
			{
				// In tools mode this disbands the clan shown in ClanView, queues the request with
				// ToolManager and resets the search. Otherwise it disbands the player's own clan.
				if (Game.Instance.ToolsMode)
				{
					if (Singleton<ClanView>.Instance.ViewedClan != null)
					{
						ClanActionRequest_Disband disbandAction = Singleton<ClanView>.Instance.ViewedClan.Management.Disband();
						Singleton<ToolManager>.Instance.AddClanAction(disbandAction, "Disband Clan");

						Singleton<ClanSearch>.Instance.Reset();
					}
				}
				else if (Singleton<PlayerManager>.Instance.DefaultPlayer.Clan != null)
				{
					Singleton<PlayerManager>.Instance.DefaultPlayer.Clan.Management.Disband();
				}
			}
			break;
		case Functions.View:
			Singleton<ClanView>.Instance.ViewClan( _clanObject );
			break;
		case Functions.SetType:
			// Toggles between open and closed, and both branches clear invite-only. Open becomes
			// closed; closed or invite-only becomes open.
			if (PendingClanStatusOpen)
			{
				PendingClanStatusOpen = false;
				PendingClanStatusInviteOnly = false;
			}
			else
			{
				PendingClanStatusOpen = true;
				PendingClanStatusInviteOnly = false;
			}
			break;
		case Functions.ChangeLocation:
			// Steps to the next location after the pending one; a null result leaves it unchanged.
			PlayerLocation newLocation = GameData<GameData_Location>.Instance.GetNextLocation(PendingLocationID);
			if (newLocation != null)
			{
				PendingLocationID = newLocation.Id;
			}
			break;
		case Functions.DecreaseRequiredRating:
			// Clamped at zero: 50 goes to -50 and then to 0. Increasing has no upper bound, and an
			// off-grid value stays off-grid, so 1250 goes to 1350.
			PendingRequiredRating -= _ratingQuantization;
			if (PendingRequiredRating < 0) PendingRequiredRating = 0;
			break;
		case Functions.IncreaseRequiredRating:
			PendingRequiredRating += _ratingQuantization;
			break;
		case Functions.SaveChanges:
			SaveChanges();
			break;
		}
	}
	
	/// <summary>
	/// Gets sets the clan.
	/// </summary>
	/// <value>The clan.</value>
	public Clan ClanObject
	{
		set
		{
			// Only a change of clan resets anything. Assigning the same clan keeps unsaved edits;
			// a different one discards them and rebinds the customisation data, or clears it for
			// null.
			if (_clanObject != value)
			{
				_clanObject = value;
				_pendingValues = null;	// Reset any pending values

				if (_clanObject != null)
				{
					_customisation.ClanCustomisationData = _clanObject.Customisation;
				}
				else
				{
					_customisation.ClanCustomisationData = null;
				}
			}
		}
		get
		{
			return _clanObject;
		}
	}
	
	private string ClanCurrentLeaderName()
	{
		bool gotLeader = false;
		if (_clanObject != null)
		{			
			// Any leader id found is remembered, even an empty one, so the next call can skip the
			// lookup when the id has not changed.
			ClanMember leader = _clanObject.Members.GetLeader();
			if (leader != null)
			{
				gotLeader = true;

				string leaderID = leader.PlayerId;
			
				// An empty id clears the cached player, which makes the name empty.
				if (string.IsNullOrEmpty(leaderID))
				{
					_currentLeader = null;
				}
				else
				{					
					if (leaderID != _currentLeaderID)
					{
						_currentLeader = PlayerCache.GetOrAddPlayer(leaderID);
					}
				}
				
				_currentLeaderID = leaderID;
			}
		}
		
		// Empty when there is no clan, no leader or no cached player.
		return (!gotLeader || _currentLeader == null) ? string.Empty : _currentLeader.PlayerInfo.DisplayName;
	}

	string PendingDescription
	{
		get
		{
			// Falls back from the pending value to the clan's value, then to an empty string when
			// there is no clan.
			return (_pendingValues == null) ? ((_clanObject == null) ? string.Empty : _clanObject.Information.Description) : _pendingValues.Description;
		}
		set
		{
			EnsurePendingValuesCreated();
			_pendingValues.Description = value;
		}
	}

	int PendingRequiredRating
	{
		get
		{
			return (_pendingValues == null) ? ((_clanObject == null) ? 0 : _clanObject.Information.RatingRequired) : _pendingValues.RequiredRating;
		}
		set
		{
			EnsurePendingValuesCreated();
			_pendingValues.RequiredRating = value;
		}
	}

	string PendingLocationID
	{
		get
		{
			// The location comes from the clan's rating data, unlike the other fields, which come
			// from its information.
			return (_pendingValues == null) ? ((_clanObject == null) ? string.Empty : _clanObject.Rating.LocationId) : _pendingValues.LocationID;
		}
		set
		{
			EnsurePendingValuesCreated();
			_pendingValues.LocationID = value;
		}
	}
	
	bool PendingClanStatusOpen
	{
		get
		{
			// With no clan this reads as closed and not invite-only.
			return (_pendingValues == null) ? (_clanObject != null && _clanObject.Information.Open) : _pendingValues.ClanStatusOpen;
		}
		set
		{
			EnsurePendingValuesCreated();
			_pendingValues.ClanStatusOpen = value;
		}
	}
	
	bool PendingClanStatusInviteOnly
	{
		get
		{
			return (_pendingValues == null) ? (_clanObject != null && _clanObject.Information.InviteOnly) : _pendingValues.ClanStatusInviteOnly;
		}
		set
		{
			EnsurePendingValuesCreated();
			_pendingValues.ClanStatusInviteOnly = value;
		}
	}
	
	void EnsurePendingValuesCreated()
	{
		if (_pendingValues == null)
		{
			// The getters run while _pendingValues is still null, so they return the clan's
			// current values. The snapshot takes all five fields, so editing one keeps the others
			// as they were, and it must exist before the caller assigns its own field.
			_pendingValues = new PendingValues( PendingDescription, PendingRequiredRating, PendingLocationID, PendingClanStatusOpen, PendingClanStatusInviteOnly);
		}
	}
	
	void SaveChanges()
	{
		// The description goes through the text filter and is applied in SetClanDescription; this
		// request is made even when no clan is set.
		Singleton<TextFilterSystem>.Instance.RequestFilteredText( PendingDescription, SetClanDescription );
		if (_clanObject != null)
		{
			_clanObject.Management.SetRequiredRating( PendingRequiredRating );
			_clanObject.Management.SetOpen( PendingClanStatusOpen );
			_clanObject.Management.SetInviteOnly( PendingClanStatusInviteOnly );
			_clanObject.Management.ChangeLocation( PendingLocationID );
		}

		// After this the Pending properties read the clan's values again.
		_pendingValues = null;		
	}


	/// <summary>
	/// Holds the five editable clan fields while the user changes them.
	/// </summary>
	private class PendingValues
	{
		public string 	Description;
		public int 		RequiredRating;
		public string 	LocationID;
		public bool		ClanStatusOpen;
		public bool		ClanStatusInviteOnly;
		
		public PendingValues(string description, int requiredRating, string locationID, bool clanStatusOpen, bool clanStatusInviteOnly)
		{
			Description 			= description;
			RequiredRating 			= requiredRating;
			LocationID 				= locationID;
			ClanStatusOpen 			= clanStatusOpen;
			ClanStatusInviteOnly 	= clanStatusInviteOnly;
		}
	}
}
