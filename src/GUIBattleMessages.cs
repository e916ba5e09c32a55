/*
 * Shows one-shot battle messages as boolean UI states. TriggerState stores, for each enum value,
 * the frame number just after the current one, and GetState reports "Enabled" until the current
 * frame count passes that number. A trigger therefore shows its message on the frame it was raised
 * and on the next frame. The trigger array is static and sized on first use, so a call to
 * TriggerState from anywhere reaches every instance.
 */
using UnityEngine;

//============================================
// This class represents what is displayed
// to the user during the bar on the left
//============================================
public class GUIBattleMessages : UIMappings
{
	public const string MappingCategory = "BattleMessages";

	//////////////////////////////////////////////
	public enum States
	{
		SuddenDeath,
		DoubleCommandPoints,
		InvalidFortificationTarget,
		NoUnitSelected,
		NotEnoughCommandPoints,
		Time30,
		Time3,
		Time2,
		Time1,
		OpponentLeftGame,
		OpponentRejoinedGame,
		CountDown3,
		CountDown2,
		CountDown1,
		MatchStarted,
		HidePlayerDisplay,
		StarEarned,
	}

	//////////////////////////////////////////////
	static int[] _stateFrameTrigger = null;

	//////////////////////////////////////////////
	public GUIBattleMessages()
	{
		var booleanStates = UIMappings.GetBooleanStateTable<States>();
		
		AddStates(typeof(States), booleanStates, GetState);
	}

	//////////////////////////////////////////////
	public static void RegisterUIMappings()
	{
		GUIBattleMessages messages = new GUIBattleMessages();
		messages.RegisterMappings(MappingCategory);
	}

	//////////////////////////////////////////////
	private static void SetupStates()
	{
		if (_stateFrameTrigger == null)
		{
			var states = System.Enum.GetNames(typeof(States));
			// One slot per enum member lets a States value cast to int index the array directly;
			// slots start at zero.
			_stateFrameTrigger = new int[states.Length];
		}
	}

	//////////////////////////////////////////////
	public static void TriggerState(States state)
	{
		if (_stateFrameTrigger == null)
		{
			SetupStates();
		}

		// If triggered on frame 100 it stores 101, so GetState returns Enabled on frames 100 and
		// 101 and Disabled from frame 102.
		_stateFrameTrigger[(int)state] = Time.frameCount + 1;
	}

	private string GetState(int state)
	{
		string stateString = string.Empty;

		if (_stateFrameTrigger == null)
		{
			SetupStates();
		}

		// The state id is used as an array index, so it must be a valid States value.
		if (_stateFrameTrigger[state] >= Time.frameCount)
		{
			stateString = "Enabled";
		}
		else
		{
			stateString = "Disabled";
		}

		return stateString;
	}
}
