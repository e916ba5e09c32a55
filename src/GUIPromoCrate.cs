/*
 * Exposes the promo reward's countdown, ownership, pending state and collect action to UI mappings
 * under the "PromoCrate" category. The constructor binds the label, state and function enums to
 * callbacks, and RegisterUIMappings registers them through a temporary instance. Each callback
 * reads the promo reward from CrateManager's player data when the UI asks for it. Ownership and
 * pending count are separate: IsOwned follows IsUnlocked, while the other two states follow
 * NumberPending.
 */
using UnityEngine;

public class GUIPromoCrate : GUICrate
{
    public const string MappingCategory = "PromoCrate";
    public static GUIPromoCrate Instance;

    enum Labels
    {
        TimeTillAvailable,
    }

    enum PromoCrateStates
    {
        IsOwned,
        ReadyForCollection,
        CratesAvailable
    }

    enum Function
    {
        Collect
    }

    public GUIPromoCrate()
    {
        AddLabels(typeof(Labels), GetLabel, null);
        // Three value lists match the three states in order: boolean for IsOwned and
        // ReadyForCollection, and "0" to "2" for CratesAvailable.
        AddStates(typeof(PromoCrateStates), new string[][] { UIMappings.BooleanStates, UIMappings.BooleanStates, new string[] { "0", "1", "2" } }, GetCrateState);
        AddFunctions(typeof(Function), ExecutePromoCrate);
    }

    public static void RegisterUIMappings()
    {
        GUIPromoCrate mappings = new GUIPromoCrate();
        mappings.RegisterMappings(MappingCategory);
        mappings = null;
    }

    string GetLabel(int label)
    {
        string returnValue = string.Empty;

        switch ((Labels)label)
        {
            case Labels.TimeTillAvailable:
                // This reads CrateManager directly, so the manager must exist before the label is
                // requested.
                returnValue = GUIString.GetFormattedTime(Singleton<CrateManager>.Instance.PlayerData.PromoReward.TimeTillAvailable);
                break;
        }

        return returnValue;
    }

    string GetCrateState(int state)
    {
        string returnValue = string.Empty;

        switch ((PromoCrateStates)state)
        {
            case PromoCrateStates.IsOwned:
                // A promo reward can be unlocked with nothing pending, which gives IsOwned
                // "Enabled" while ReadyForCollection is "Disabled".
                if (Singleton<CrateManager>.Instance.PlayerData.PromoReward.IsUnlocked)
                {
                    returnValue = "Enabled";
                }
                else
                {
                    returnValue = "Disabled";
                }
                break;

            case PromoCrateStates.ReadyForCollection:
                if (Singleton<CrateManager>.Instance.PlayerData.PromoReward.NumberPending > 0)
                {
                    returnValue = "Enabled";
                }
                else
                {
                    returnValue = "Disabled";
                }
                break;

            case PromoCrateStates.CratesAvailable:
                // The count is returned as plain text; for example, one pending crate gives "1".
                returnValue = Singleton<CrateManager>.Instance.PlayerData.PromoReward.NumberPending.ToString();
                break;
        }
        return returnValue;
    }

    void ExecutePromoCrate(int function)
    {
        switch ((Function)function)
        {
            case Function.Collect:
                // Checking the pending count first keeps Collect and the crate music from running
                // when nothing is waiting.
                if (Singleton<CrateManager>.Instance.PlayerData.PromoReward.NumberPending > 0)
                {
                    Singleton<CrateManager>.Instance.PlayerData.PromoReward.Collect();
                    AudioManager.Instance.SetMusic(AudioManager.MusicState.OpenCrate, true, AudioManager.FadeType.EarlyFade, 0.4f, 0.8f);
                }
                break;
        }
    }
}
