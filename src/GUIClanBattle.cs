using System;

using VeltaLix.AppEvents;

/// <summary>
/// Lets a clan member post a friendly battle request with an optional message.
/// </summary>
public class GUIClanBattle : UIMappings
{
	/// <summary>
	/// Enum of value names that are mapped to functions.
	/// </summary> 
	enum Functions
	{
		Create,
	}

	/// <summary>
	/// Value names that are mapped to labels.
	/// </summary>
	enum Labels
	{
		Description,
	}

	enum States
	{
		FriendlyBattleAvailable,
	}
	
	/// <summary>
	/// The constructor. Adds all the value mappings to the inspector.
	/// </summary>
	public GUIClanBattle() : base()
	{
		AddLabels(typeof(Labels), GetLabel, SetLabel);
		AddFunctions(typeof(Functions), ExecuteFunction);
		AddStates( typeof(States), new string[][] { BooleanStates }, GetState);
	}

	public const string MappingCategory = "ClanBattle";
	public static GUIClanBattle Instance;
	string _description;

	static GUIClanBattle()
	{
	}
	
	/// <summary>
	/// Registers the value mappings for this object with ui inspector system.
	/// </summary>
	public static void RegisterUIMappings()
	{
		var instance = new GUIClanBattle();
		instance.RegisterMappings(MappingCategory);
	}

	int localizedMessageId = StringUID.GenerateUID("Clan_FriendlyBattleDefaultMessage");

	string GetState(int id)
	{
		string state = string.Empty;
		switch((States)id)
		{
		case States.FriendlyBattleAvailable:
			string playerID = Singleton<PlayerManager>.Instance.DefaultPlayer.Id;
			// The player's clan is dereferenced without a null check, so this state is only valid
			// while the player is in a clan.
			ClanHistory_Base message = Singleton<PlayerManager>.Instance.DefaultPlayer.Clan.History.GetMessage( playerID, ClanHistory_Base.HistoryEntryType.History_FriendlyBattleMessage, 0);
			if( message != null )
			{
				// Disabled while the player already has a friendly battle message in the history.
				state = "Disabled";
			}
			else
			{
				state = "Enabled";
			}
			break;
		};

		return state;
	}

	void SetLabel(int index, string value)
	{
		switch ((Labels)index)
		{
		case Labels.Description:
			_description = value;
			break;
		}
	}
	
	/// <summary>
	/// Gets the string value for the given label id.
	/// </summary>
	/// <param name="label">Label id.</param>
	string GetLabel(int label)
	{
		string text = string.Empty;
		
		switch ((Labels)label)
		{
		case Labels.Description:
			text = _description;
			break;
		}
		
		return text;
	}
	
	/// <summary>
	/// Execute a given function id.
	/// </summary>
	/// <param name="id">Identifier.</param>
	void ExecuteFunction(int id)
	{
		switch ((Functions)id)
		{
		case Functions.Create:
			string message = _description;
			// An empty or null description falls back to the localized default message.
			if( string.IsNullOrEmpty(message) )
			{
				message = GUIString.GetString(localizedMessageId);
			}
			// Sent to the clan room; the player must be in a clan here too.
			Singleton<PlayerManager>.Instance.DefaultPlayer.Clan.Room.SendMessage( PlayerIOClient.Message.Create( "CreateFriendlyBattle", message ) );
			break;
		}
	}
}
