/*
 * Exposes the free reward crate's countdown, pending state and collect action to the UI mapping
 * system under the "FreeCrate" category. The constructor binds each enum to a callback, and
 * RegisterUIMappings registers them through a temporary instance. Every callback reads the free
 * reward from CrateManager's player data when it is called, so the UI always sees current values.
 */
using UnityEngine;

public class GUIFreeCrate : GUICrate
{
    public const string MappingCategory = "FreeCrate";
    public static GUIFreeCrate Instance;

    enum Labels
    {
        TimeTillAvailable,
    }

    enum FreeCrateStates
    {
        ReadyForCollection,
        CratesAvailable
    }

    enum Function
    {
        Collect
    }

    public GUIFreeCrate()
    {
        AddLabels(typeof(Labels), GetLabel, null);
        // The outer array holds one value list per state, in the enum's order: ReadyForCollection
        // uses the boolean states and CratesAvailable uses "0" to "2".
        AddStates(typeof(FreeCrateStates), new string[][] { UIMappings.BooleanStates, new string[] { "0", "1", "2" } }, GetCrateState);
        AddFunctions(typeof(Function), ExecuteFreeCrate);
    }

    public static void RegisterUIMappings()
    {
        GUIFreeCrate mappings = new GUIFreeCrate();
        mappings.RegisterMappings(MappingCategory);
        mappings = null;
    }

    string GetLabel(int label)
    {
        string returnValue = string.Empty;

        switch ((Labels)label)
        {
            case Labels.TimeTillAvailable:
                // If there is no CrateManager, the label stays empty instead of throwing.
                if (Singleton<CrateManager>.Instance != null)
                {
                    returnValue = GUIString.GetFormattedTime(Singleton<CrateManager>.Instance.PlayerData.FreeReward.TimeTillAvailable);
                }
                break;
        }

        return returnValue;
    }

    string GetCrateState(int state)
    {
        string returnValue = string.Empty;

        switch ((FreeCrateStates)state)
        {
            case FreeCrateStates.ReadyForCollection:
                // With two crates pending, ReadyForCollection yields "Enabled" and CratesAvailable
                // yields "2". With none pending, they yield "Disabled" and "0".
                if (Singleton<CrateManager>.Instance.PlayerData.FreeReward.NumberPending > 0)
                {
                    returnValue = "Enabled";
                }
                else
                {
                    returnValue = "Disabled";
                }
                break;

            case FreeCrateStates.CratesAvailable:
                returnValue = Singleton<CrateManager>.Instance.PlayerData.FreeReward.NumberPending.ToString();
                break;
        }

        return returnValue;
    }

    void ExecuteFreeCrate(int function)
    {
        switch ((Function)function)
        {
            case Function.Collect:
                // Collecting with nothing pending does nothing, so the crate music only plays when
                // a reward is actually taken.
                if (Singleton<CrateManager>.Instance.PlayerData.FreeReward.NumberPending > 0)
                {
                    Singleton<CrateManager>.Instance.PlayerData.FreeReward.Collect();
                    AudioManager.Instance.SetMusic(AudioManager.MusicState.OpenCrate, true, AudioManager.FadeType.EarlyFade, 0.4f, 0.8f);
                }
                break;
        }
    }
}
