/// <summary>
/// The reinforcements crate under the "ReinforcementsCrate" category: the crate's own mappings,
/// whether an earned crate is waiting, and Collect to open one.
/// </summary>
public class GUIReinforcementsCrate : GUICrate
{
    /// <summary>
    /// new hides GUICrate's category, so this class registers under its own;
    /// GUICrate.RegisterUIMappings registers the base category separately.
    /// </summary>
    public new const string MappingCategory = "ReinforcementsCrate";
    /// <summary>
    /// Set once in Game.CreateScreens.
    /// </summary>
    public static GUIReinforcementsCrate Instance;

    enum ReinforcementsCrateStates
    {
        ReadyForCollection,
    }

    enum Function
    {
        Collect
    }

    public GUIReinforcementsCrate()
    {
        AddStates(typeof(ReinforcementsCrateStates), new string[][] { UIMappings.BooleanStates }, GetCrateState);
        AddFunctions(typeof(Function), ExecuteReinforcementsCrate);
    }

    public new static void RegisterUIMappings()
    {
        GUIReinforcementsCrate mappings = new GUIReinforcementsCrate();
        mappings.RegisterMappings(MappingCategory);
    }

    string GetCrateState(int state)
    {
        string returnValue = string.Empty;

        switch ((ReinforcementsCrateStates)state)
        {
            case ReinforcementsCrateStates.ReadyForCollection:
                // Enabled while at least one earned crate is pending; a count of zero or less
                // reads Disabled, and an unknown state id gives an empty string.
                returnValue = (Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.NumberPending > 0) ? "Enabled" : "Disabled";
                break;
        }

        return returnValue;
    }

    void ExecuteReinforcementsCrate(int function)
    {
        switch ((Function)function)
        {
            case Function.Collect:
                // With nothing pending, Collect does nothing, so a repeated tap neither collects
                // again nor restarts the crate-opening music.
                if (Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.NumberPending > 0)
                {
                    Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.Collect();
                    AudioManager.Instance.SetMusic(AudioManager.MusicState.OpenCrate, true, AudioManager.FadeType.EarlyFade, 0.4f, 0.8f);
                }
                break;
        }
    }
}
