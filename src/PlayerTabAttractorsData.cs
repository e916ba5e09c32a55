/*
 * Holds the flags that drive the tab attention markers, writes them into a PlayerIO DatabaseObject
 * under fixed keys and reads them back. Load fills any missing key with false or an empty string,
 * then refreshes TabAttractorsSystem so the markers match the loaded state. RequestSaveAndRefresh
 * is the path for changes made at runtime: it asks the default player to save and then refreshes
 * the markers.
 */
using UnityEngine;
using PlayerIOClient;

public class PlayerTabAttractorsData
{
    public bool StoreItemsHaveChanged;

    public string CurrentSpecialOffer;
    public bool SpecialOfferChecked;

    public bool NewUnitReleased;
    public bool NewUnitUnlocked;
    
    public bool UnitToPromote;
    public bool EnoughSuppliesToPromote;
    
    /// <summary>
    /// Each key written here must match the key read in Load, or that value falls back to its
    /// default on the next load.
    /// </summary>
    public void Save(DatabaseObject tabAttractorData)
    {
        tabAttractorData.Set("StoreItemsHaveChanged", StoreItemsHaveChanged);

        tabAttractorData.Set("CurrentSpecialOffer", CurrentSpecialOffer);
        tabAttractorData.Set("SpecialOfferChecked", SpecialOfferChecked);

        tabAttractorData.Set("NewUnitReleased", NewUnitReleased);
        tabAttractorData.Set("NewUnitUnlocked", NewUnitUnlocked); 

        tabAttractorData.Set("UnitToPromote", UnitToPromote);
        tabAttractorData.Set("EnoughSuppliesToPromote", EnoughSuppliesToPromote);
    }

    public void Load(DatabaseObject tabAttractorData)
    {
        StoreItemsHaveChanged = tabAttractorData.GetBool("StoreItemsHaveChanged", false);

        CurrentSpecialOffer = tabAttractorData.GetString("CurrentSpecialOffer", string.Empty);
        SpecialOfferChecked = tabAttractorData.GetBool("SpecialOfferChecked", false);

        NewUnitReleased = tabAttractorData.GetBool("NewUnitReleased", false);
        NewUnitUnlocked = tabAttractorData.GetBool("NewUnitUnlocked", false);

        UnitToPromote = tabAttractorData.GetBool("UnitToPromote", false);
        EnoughSuppliesToPromote = tabAttractorData.GetBool("EnoughSuppliesToPromote", false);

        // The refresh runs after every field is assigned, so the markers are rebuilt from the
        // complete loaded state.
        Singleton<TabAttractorsSystem>.Instance.RefreshTabAttractors();
    }

    #region System Interface

    public void RequestSaveAndRefresh()
    {
        var player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        // With no default player the save is skipped, but the markers are still refreshed.
        if (player != null)
        {
            player.RequestSave();
        }

        Singleton<TabAttractorsSystem>.Instance.RefreshTabAttractors();
    }

    #endregion
}
