/*
 * Exposes instant-crate promotion and promotional-season status to the UI as labels and named
 * states. Every value is read from PromoManager or GameData_PromotionalSeasons on each call, so
 * nothing is cached here. Registration follows the same pattern as the other mappings: a throwaway
 * instance wires the callbacks and registers them under MappingCategory.
 */
using UnityEngine;

public class GUIPromoManager : UIMappings
{
    public const string MappingCategory = "PromoManager";
    public static GUIPromoManager Instance = null;

    public GUIPromoManager()
    {
        AddLabels(typeof(Labels), GetText, null);

        // Promo states are registered with a boolean state table; GetPromoState answers each with
        // "Enabled" or "Disabled".
        AddStates(typeof(PromoStates), UIMappings.GetBooleanStateTable<PromoStates>(), GetPromoState);
        // The season state's value set is the allowed season list; GetSeasonState returns the
        // current season's Id, or "None" when no season is current.
        AddStates(typeof(SeasonState), new string[][] { GameData_PromotionalSeasons.AllowedSeasons }, GetSeasonState);
    }

    public static void RegisterUIMappings()
    {
        GUIPromoManager mappings = new GUIPromoManager();
        mappings.RegisterMappings(MappingCategory);
        mappings = null;
    }

    /// <summary>
    /// Each label is empty unless its phase is active. AnnouncementCountDown shows the time until
    /// the free crate starts while the unlock is pending, and TimeRemaining shows the time until it
    /// ends while the unlock is active.
    /// </summary>
    string GetText(int label)
    {
        string text = string.Empty;
        switch ((Labels)label)
        {
            case Labels.AnnouncementCountDown: 
                {
                    if (Singleton<PromoManager>.Instance.InstantCrateUnlockPending)
                    {
                        text = GUIString.FormatString(_sFreeCrateAnnouncement, GUIString.GetFormattedTime(Singleton<PromoManager>.Instance.TimeTillInstantCrateStart));
                    }
                    break;
                }
            case Labels.TimeRemaining: 
                {
                    if (Singleton<PromoManager>.Instance.InstantCrateUnlock)
                    {
                        text = GUIString.FormatString(_sFreeCrateCountDown, GUIString.GetFormattedTime(Singleton<PromoManager>.Instance.TimeTillInstantCrateFinish));
                    }
                    break;
                }
        }

        return text;
    }

    string GetSeasonState(int state)
    {
        string currentState = string.Empty;

        switch ((SeasonState)state)
        {
            case SeasonState.PromotionalSeason:
                if (GameData<GameData_PromotionalSeasons>.Instance.CurrentSeason != null)
                {
                    currentState = GameData<GameData_PromotionalSeasons>.Instance.CurrentSeason.Id;
                }
                else
                {
                    // Falls back to this value when there is no current season, so the state is
                    // never empty for PromotionalSeason.
                    currentState = "None";
                }
                break;
        }
        return currentState;
    }

    /// <summary>
    /// Returns the state of the instant crate promotion.
    /// </summary>
    string GetPromoState(int state)
    {
        string currentState = string.Empty;

        switch ((PromoStates)state)
        {
            // Reads the pending flag, the same one that gates the countdown label.
            case PromoStates.InstantCrateAnnounced:
                {
                    if (Singleton<PromoManager>.Instance.InstantCrateUnlockPending)
                    {
                        currentState = "Enabled";
                    }
                    else
                    {
                        currentState = "Disabled";
                    }
                    break;
                }
            // Reads the active unlock flag, the same one that gates the remaining-time label.
            case PromoStates.InstantCrateEnabled:
                {
                    if (Singleton<PromoManager>.Instance.InstantCrateUnlock)
                    {
                        currentState = "Enabled";
                    }
                    else
                    {
                        currentState = "Disabled";
                    }
                    break;
                }
        }
        return currentState;
    }

    enum SeasonState
    {
        PromotionalSeason,
    }

    private enum Labels
    {
        AnnouncementCountDown,
        TimeRemaining
    }

    private enum PromoStates
    {
        InstantCrateAnnounced,
        InstantCrateEnabled,
    }

    /// <summary>
    /// UIDs of the localised format strings, computed once; each receives a single formatted time
    /// argument.
    /// </summary>
    private static readonly int _sFreeCrateAnnouncement = StringUID.GenerateUID("BattleCrate_PromoFreePending");
    private static readonly int _sFreeCrateCountDown = StringUID.GenerateUID("BattleCrate_PromoFreeTimer");
}
