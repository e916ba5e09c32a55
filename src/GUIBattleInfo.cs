using UnityEngine;

//============================================
// GUI Class for the turn count and time left
//============================================
public class GUIBattleInfo : UIMappings
{
	/// <summary>
	/// Registers no mappings yet.
	/// </summary>
	public GUIBattleInfo() { }

    //--------------------------------
	// UI MAPPINGS

	public static void RegisterUIMappings()
	{
	}
}
