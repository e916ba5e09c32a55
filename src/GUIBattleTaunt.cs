/*
 * Represents one selectable taunt entry in the UI. It maps its functions, its message label and a
 * Selected state onto a shared taunt manager, which holds the current selection. SetTaunt must
 * assign a taunt before the label shows text, and SendTaunt reads that taunt's index directly.
 * SendTaunt turns the assigned taunt into a command for the current battle room.
 */
using UnityEngine;

//============================================
// This class represents what is displayed
// to the user on bottom bar of the screen
//============================================
public class GUIBattleTaunt : UIMappings
{
	public const string MappingCategory = "BattleTaunt";

	public int TriggeredFrame;

	//////////////////////////////////////////////
	private enum Functions
	{
		Send,
        SelectPrevious,
        SelectNext,
        Select
	}

	private enum Labels
	{
		MessageText,
	}
	
	private enum States
	{
		Selected,
	}

	//////////////////////////////////////////////
	BattleTaunt _taunt;

	//////////////////////////////////////////////
	public GUIBattleTaunt()
	{
        AddFunctions(typeof(Functions), ExecuteTauntFunction);

		AddLabels(typeof(Labels), GetTauntLabel);

		AddStates(typeof(States), UIMappings.BooleanStates, GetState);
	}

	//////////////////////////////////////////////
	public static void RegisterUIMappings()
	{
		GUIBattleTaunt messages = new GUIBattleTaunt();
		messages.RegisterMappings(MappingCategory);
	}

	//////////////////////////////////////////////
	public void SetTaunt(BattleTaunt taunt)
	{
		_taunt = taunt;
	}

	//////////////////////////////////////////////
	private string GetState(int id)
	{
		string state = string.Empty;
		
		States stateId = (States)id;
		switch(stateId)
		{
		case States.Selected:
			// Selection is compared by reference, so only the entry the manager currently holds
			// reports Enabled.
			if (GUIBattleTauntManager.Instance.SelectedTaunt == this)
			{
				state = "Enabled";
			}
			else
			{
				state = "Disabled";
			}
			break;
		}
		
		// Any id that is not a known state falls through and returns an empty string.
		return state;
	}

	//////////////////////////////////////////////
	private string GetTauntLabel(int id)
	{
		string label = string.Empty;
		
		Labels tauntLabel = (Labels)id;
		switch(tauntLabel)
		{
		case Labels.MessageText:
			// The label stays empty until SetTaunt has assigned a taunt.
			if (_taunt != null)
			{
                label = _taunt.Contents;
			}
			break;
		}
		
		return label;
	}

	//////////////////////////////////////////////
	private void ExecuteTauntFunction(int id)
	{
		Functions functionId = (Functions)id;
        switch (functionId)
        {
            case Functions.Send:
                // Send asks the manager to send whichever taunt is selected, which need not be
                // this entry.
                GUIBattleTauntManager.Instance.TriggerSelected();
                break;
            case Functions.SelectNext:
                GUIBattleTauntManager.Instance.SelectNext();
                break;
            case Functions.SelectPrevious:
                GUIBattleTauntManager.Instance.SelectPrevious();
                break;
            case Functions.Select:
                GUIBattleTauntManager.Instance.SelectedTaunt = this;
                break;
            default:
                break;
        }
	}

	//////////////////////////////////////////////
	public void SendTaunt()
	{
		// Send the message
		BattleRoom battleRoom = Singleton<BattleManager>.Instance.CurrentGame;
		// The local player index tags the command with its sender.
		int localPlayerIndex = Singleton<BattleManager>.Instance.CurrentGame.LocalPlayerIndex;
		// Server time is converted into simulation time so that the command is stamped on the same
		// timeline as the battle simulation.
		System.DateTime commandTime = battleRoom.Simulation.ToCommandSimulationTime( ServerAPI_Time.Now );
		var tauntCommand = TauntCommand.SetupNew(_taunt.TauntIndex, localPlayerIndex, commandTime);
		battleRoom.TransmitCommand(tauntCommand);
	}
}
