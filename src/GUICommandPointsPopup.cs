/*
 * Supplies the localized cost text for a command points popup through the UIMappings label system.
 * The constructor stores the popup in a static field, so the label always reads the cost of the
 * most recently constructed popup. The first instance builds the label mappings and captures them
 * into the static caches, and every later instance copies those cached mappings instead of
 * rebuilding them.
 */
using UnityEngine;

public class GUICommandPointsPopup : UIMappings
{
	public const string MappingCategory = "CommandPointsPopup";

	public enum Labels
	{
		Cost = 0
	}
	static CommandPointsPopup _cpPopup;

	public GUICommandPointsPopup(CommandPointsPopup popup)
	{
		// Static, so it is shared by all instances, and GetLabel reads whichever popup was
		// assigned last.
		_cpPopup = popup;
		SetupMappingTable(this);
		InstanceObject = _cpPopup;
	}

	static bool _mappingSetup = false;
	
	public static readonly int _sSpendCommandPoints = StringUID.GenerateUID("Battle_SpendCommandPoints");

	public static void RegisterUIMappings()
	{
		GUICommandPointsPopup popup = new GUICommandPointsPopup(null);
		popup.RegisterMappings(MappingCategory);
		popup = null;
	}
	
	static void SetupMappingTable(UIMappings mappingObject)
	{
		if (!_mappingSetup)
		{
			// Set before the mappings are built, so this branch runs only once per program run.
			_mappingSetup = true;
			mappingObject.AddLabels(typeof(GUICommandPointsPopup.Labels), GetLabel, null);
			mappingObject.GetMappingCache(out _stringMappings, out _valueMappings, out _stateMappings, out _spriteMappings, out _functionMappings, out _objectMappings);
		}
		else
		{
			mappingObject.SetMappingsFromCache(_stringMappings, _valueMappings, _stateMappings, _spriteMappings, _functionMappings, _objectMappings);
		}
	}
	
	static string GetLabel(int id)
	{
		string label = string.Empty;
		switch((Labels)id)
		{
		case Labels.Cost:
			// For example, a popup whose Cost is 3 fills the formatted spend command points string
			// with "3".
			label = GUIString.FormatString(_sSpendCommandPoints, _cpPopup.Cost.ToString());
			break;
		default:
			break;
		}
		return label;
	}
	
	static UIStringMapping _stringMappings;
	static UIValueMapping _valueMappings;
	static UIStringMapping _stateMappings;
	static UIStringMapping _spriteMappings;
	static UIFunctionMapping _functionMappings;
	static UIObjectMapping _objectMappings;
}
