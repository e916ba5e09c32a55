/*
 * Exposes tab attractor data for the Store, Units and Alliance tabs to the UI mapping system,
 * along with debug functions that force attractor flags on. The constructor registers states,
 * labels and functions with the base class. RegisterUIMappings builds a throwaway instance and
 * registers it under the category. State and label lookups query the TabAttractorsSystem singleton
 * on every call and do no caching. Debug functions write flags on the default player's
 * TabAttractorsData and then call RequestSaveAndRefresh.
 */
using UnityEngine;

public class GUITabAttractors : UIMappings
{
	//////////////////////////////////////////////////////////////////////////
	// Definitions
	//////////////////////////////////////////////////////////////////////////
	public const string MappingCategory = "TabAttractors";

	private enum HighestPriorityStates
	{
		HighestPriorityStore,
		HighestPriorityUnits,
		HighestPriorityAlliance
	}

	private enum Labels
	{
		StoreAttractorsNumber,
		UnitsAttractorsNumber,
		AllianceAttractorsNumber
	}

	private enum DebugFunctions
	{
		TurnOnAttractor_TheaterPromo,
		TurnOnAttractor_NewStoreItems,
		TurnOnAttractor_NewUnitUnlocked,
		TurnOnAttractor_UnitsPromotion,
		TurnOnAllAttractors,
	}

	public static GUITabAttractors Instance = null;
	public static string[] PriorityStates = { "High", "Medium", "Low", "None" };

	//////////////////////////////////////////////////////////////////////////
	// Initial functions
	//////////////////////////////////////////////////////////////////////////
	public GUITabAttractors()
	{
		// The table built here has one row per HighestPriorityStates member, in enum order, so
		// state id N uses row N.
		AddStates(typeof(HighestPriorityStates), GetPriorityStatesTable(), GetHighestPriorityState);
		AddLabels(typeof(Labels), GetLabel);
		AddFunctions(typeof(DebugFunctions), ExecuteDebugFunction);
	}
	
	public static void RegisterUIMappings()
	{
		GUITabAttractors uiMappings = new GUITabAttractors();
		
		uiMappings.RegisterMappings(MappingCategory);
		
		uiMappings = null;
	}

	//////////////////////////////////////////////////////////////////////////
	// Lookup table functions
	//////////////////////////////////////////////////////////////////////////
	private string[][] GetPriorityStatesTable()
	{
		// With the three enum members this gives three rows.
		int numRows = System.Enum.GetNames(typeof(HighestPriorityStates)).Length;
		string[][] result = new string[numRows][];

		for( int row = 0; row < numRows; row++ )
		{
			// Every row points at the same shared array, so changing PriorityStates changes the
			// allowed values of all rows at once.
			result[row] = PriorityStates;
		}

		return result;
	}

	private string GetHighestPriorityState(int id)
    {
		// Returned for ids outside the enum; the int cast never throws, it just matches no case.
		string result = "None";
		HighestPriorityStates index = (HighestPriorityStates)id;
		switch (index)
		{
			case HighestPriorityStates.HighestPriorityAlliance:
			{
				// The state value is the ToString of whatever the system returns as the tab's
				// highest priority.
				result = Singleton<TabAttractorsSystem>.Instance.GetHighestPriorityForTab(TabAttractorsSystem.Tab.Alliance).ToString();
				break;
			}
			case HighestPriorityStates.HighestPriorityStore:
			{
				result = Singleton<TabAttractorsSystem>.Instance.GetHighestPriorityForTab(TabAttractorsSystem.Tab.Store).ToString();
				break;
			}
			case HighestPriorityStates.HighestPriorityUnits:
			{
				result = Singleton<TabAttractorsSystem>.Instance.GetHighestPriorityForTab(TabAttractorsSystem.Tab.Units).ToString();
				break;
			}
		}
		return result;
	}	
	
	//////////////////////////////////////////////////////////////////////////
	// Label functions
	//////////////////////////////////////////////////////////////////////////
	private string GetLabel(int label)
    { 
		// Unknown label ids yield an empty string rather than a count.
		string result = string.Empty;

		switch ((Labels)label)
		{
			case Labels.AllianceAttractorsNumber:
			{
				// The label is the size of the tab's attractor list as text, so a list of 2
				// entries yields "2".
				result = Singleton<TabAttractorsSystem>.Instance.GetAttractorsListForTab(TabAttractorsSystem.Tab.Alliance).Count.ToString();
				break;
			}
			case Labels.StoreAttractorsNumber:
			{
				result = Singleton<TabAttractorsSystem>.Instance.GetAttractorsListForTab(TabAttractorsSystem.Tab.Store).Count.ToString();
				break;
			}
			case Labels.UnitsAttractorsNumber:
			{
				result = Singleton<TabAttractorsSystem>.Instance.GetAttractorsListForTab(TabAttractorsSystem.Tab.Units).Count.ToString();
				break;
			}
		
		}

		return result; 
	}

	//////////////////////////////////////////////////////////////////////////
	// Execute Function Methods
	//////////////////////////////////////////////////////////////////////////
	private void ExecuteDebugFunction(int function)
    {
		switch ((DebugFunctions)function)
		{
			case DebugFunctions.TurnOnAttractor_NewStoreItems:
			{
				// Each case writes its flags first and calls RequestSaveAndRefresh last, so the
				// request sees the updated values.
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.StoreItemsHaveChanged = true;
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.RequestSaveAndRefresh();
				break;
			}
			case DebugFunctions.TurnOnAttractor_NewUnitUnlocked:
			{
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.NewUnitUnlocked = true;
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.RequestSaveAndRefresh();
				break;
			}
			case DebugFunctions.TurnOnAttractor_TheaterPromo:
			{
				// Unlike the other cases, this one clears a flag; TurnOnAllAttractors writes the
				// same false value.
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.SpecialOfferChecked = false;
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.RequestSaveAndRefresh();
				break;
			}
			case DebugFunctions.TurnOnAttractor_UnitsPromotion:
			{
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.UnitToPromote = true;
				// Both promotion flags are set together here and again in TurnOnAllAttractors.
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.EnoughSuppliesToPromote = true;
				Singleton<PlayerManager>.Instance.DefaultPlayer.TabAttractorsData.RequestSaveAndRefresh();
				break;
			}
			case DebugFunctions.TurnOnAllAttractors:
			{
				// Fetches the default player once, applies every flag from the single cases, then
				// issues one save-and-refresh request.
				Player thePlayer = Singleton<PlayerManager>.Instance.DefaultPlayer;
				thePlayer.TabAttractorsData.StoreItemsHaveChanged = true;
				thePlayer.TabAttractorsData.NewUnitUnlocked = true;
				thePlayer.TabAttractorsData.SpecialOfferChecked = false;
				thePlayer.TabAttractorsData.UnitToPromote = true;
				thePlayer.TabAttractorsData.EnoughSuppliesToPromote = true;
				thePlayer.TabAttractorsData.RequestSaveAndRefresh();
				break;
			}
			default:
			{
				// Unknown function ids do nothing.
				break;
			}
		}
	}
	
}
