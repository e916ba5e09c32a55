/*
 * Maps the second promo crate's availability flag and collect action for the UI under the
 * "PromoCrate2" category. It has no labels or count, only one boolean state and one Collect
 * function, both reading PlayerData.PromoCrate from CrateManager.
 */
using UnityEngine;

public class GUIPromoCrate2 : GUICrate
{
    public const string MappingCategory = "PromoCrate2";

    public static GUIPromoCrate2 Instance;

    enum PromoCrateStates
    {
        IsAvailable,
    }

    enum Function
    {
        Collect
    }

    public GUIPromoCrate2()
    {
        // A single boolean value list serves the single IsAvailable state.
        AddStates(typeof(PromoCrateStates), new string[][] { UIMappings.BooleanStates }, GetCrateState);
        AddFunctions(typeof(Function), ExecutePromoCrate);
    }

    public static void RegisterUIMappings()
    {
        GUIPromoCrate2 mappings = new GUIPromoCrate2();
        mappings.RegisterMappings(MappingCategory);
        mappings = null;
    }

    string GetCrateState(int state)
    {
        string returnValue = string.Empty;

        switch ((PromoCrateStates)state)
        {
            case PromoCrateStates.IsAvailable:
                if (Singleton<CrateManager>.Instance.PlayerData.PromoCrate.IsAvilable)
                {
                    returnValue = "Enabled";
                }
                else
                {
                    returnValue = "Disabled";
                }
                break;
        }
        return returnValue;
    }

    void ExecutePromoCrate(int function)
    {
        switch ((Function)function)
        {
            case Function.Collect:
                // The same availability flag that drives IsAvailable also gates Collect, so the
                // shown state and the action agree.
                if (Singleton<CrateManager>.Instance.PlayerData.PromoCrate.IsAvilable)
                {
                    Singleton<CrateManager>.Instance.PlayerData.PromoCrate.Collect();
                    AudioManager.Instance.SetMusic(AudioManager.MusicState.OpenCrate, true, AudioManager.FadeType.EarlyFade, 0.4f, 0.8f);
                }
                break;
        }
    }
}
