/*
 * Feeds the crate screens with the player's crate slots, reward list, shop crates and
 * reinforcement progress through the "CrateManager" UI mapping category. It keeps one GUICrate per
 * slot, plus wrappers for rewards, shop entries, the rewarded crate and the selected crate.
 * SyncCrates rebuilds or repoints these from CrateManager and the crate game data. List callbacks
 * then serve counts and entries by index, while state and value callbacks read CrateManager and
 * PlayerManager directly. Functions clear collect and reinforcement state and record the player's
 * crate notification choice.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GUICrateManager : UIMappings
{
    /// <summary>
    /// Static handle used by GUICrate's Select function to reach the manager.
    /// </summary>
    public static GUICrateManager Instance;

    #region Constants

    public const string MappingCategory = "CrateManager";

    #endregion

    #region Static Methods

    public static void RegisterUIMappings()
    {
        GUICrateManager crateManager = new GUICrateManager();
        crateManager.RegisterMappings(MappingCategory);
    }

    #endregion

    // Cache for linking to the UI
    GUICrate[] _crates = new GUICrate[PlayerData.NumCrates] { new GUICrate(), new GUICrate(), new GUICrate(), new GUICrate() };
    /// <summary>
    /// The slot array above needs NumCrates to equal its four initialisers, and slot i mirrors
    /// CrateSlots[i] after SyncCrates. The reward and shop lists are rebuilt on each sync, while
    /// the rewarded wrapper is created once and never reassigned.
    /// </summary>
    List<GUICrateReward> _crateRewards = new List<GUICrateReward>();
    List<GUICrate> _shopCrates = new List<GUICrate>();
    GUICrate _rewardedCrate = new GUICrate();
    GUICrate _selectedCrate = new GUICrate();
    
    /// <summary>
    /// Lists is bound twice, once for counts through GetListCount and once for entries through
    /// GetListEntry, so both callbacks must handle the same members.
    /// </summary>
    public GUICrateManager()
        : base()
    {
        AddValues(typeof(Lists), GetListCount);
        AddObjects(typeof(Lists), GetListEntry);
        AddStates(typeof(States), GetBooleanStateTable<States>(), GetCrateState);
        AddStates(typeof(StarStates), new string[][] { new string[] { "0", "1", "2", "3" } }, GetStarState);
        AddStates(typeof(NotificationReminderState), GetBooleanStateTable<NotificationReminderState>(), GetNotificationReminderState);
        AddFunctions(typeof(Functions), ExecuteFunction);
        AddValues(typeof(Values), GetCrateValue);
    }

    /// <summary>
    /// Set by a GUICrate's Select function; it starts as an empty GUICrate rather than null.
    /// </summary>
    public GUICrate SelectedCrate
    {
        get { return _selectedCrate; }
        set { _selectedCrate = value; }
    }

    #region Value Enums

    enum Values
    {
        ReinforcementStart,
        ReinforcementEnd,
        ReinforcementMax,
    }

    #endregion

    #region ListEnums

    enum Lists
    {        
        Crates,
        CreateRewards,
        PurchasableCrates,
        RewardedCrate,
        SelectedCrate,
        ShortestUnlockCrate,
    }

    #endregion

    #region State Enums

    enum States
    {
        CrateRewardSlotAvailable,
        RewardedCrate,
    }

    enum StarStates
    {
        ReinforcementStarsEarned,
    }

    enum NotificationReminderState
    {
        NotificationReminderToDisplay
    }

    #endregion

    #region Functions

    enum Functions
    {
        ClearCrateCollect,
        ClearReinforcementState,
        AcceptNotifications,
        DismissNotifications,
    }

    #endregion

    #region Get Mapping Callbacks

    /// <summary>
    /// ReinforcementStart is the collected count before the last battle. With 5 stars collected and
    /// 2 from the last battle, Start is 3, End is 5 and Max is RequiredStars. Without a
    /// CrateManager, Start and End read 0.
    /// </summary>
    private float GetCrateValue(int id)
    {
        float value = 0.0f;

        switch ((Values)id)
        {
            case Values.ReinforcementEnd:
                {
                    if( null != Singleton<CrateManager>.Instance)
                        value = Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.CollectedCount;
                }
                break;

            case Values.ReinforcementMax:
                {
                    value = ReinforcementsReward.RequiredStars;
                }
                break;

            case Values.ReinforcementStart:
                {
                    if (null != Singleton<CrateManager>.Instance)
                    {
                        value = (Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.CollectedCount
                            - Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.LastBattleResult);
                    }
                }
                break;
        }

        return value;
    }

    private float GetListCount(int list)
    {
        float count = 0;

        switch ((Lists)list)
        {
            case Lists.Crates:
                {
                    count = PlayerData.NumCrates;
                }
                break;

            case Lists.CreateRewards:
                {
                    count = _crateRewards.Count;
                }
                break;

            case Lists.PurchasableCrates:
                {
                    count = _shopCrates.Count;
                }
                break;

            case Lists.RewardedCrate:
                {
                    // The rewarded wrapper is never reassigned, so this count is always 1. Whether
                    // it actually holds a crate is reported by the RewardedCrate state.
                    count = (null == _rewardedCrate) ? 0 : 1;
                }
                break;

            // Both single-entry lists report 1 even when ShortestUnlockCrate finds no crate and
            // its entry is null.
            case Lists.SelectedCrate:
            case Lists.ShortestUnlockCrate:
                {
                    count = 1;
                }
                break;
        }

        return count;
    }

    private UIObjectInterface GetListEntry(int list, int index)
    {
        UIObjectInterface entry = null;

        switch ((Lists)list)
        {
            case Lists.Crates:
                {
                    // Out-of-range indices return null rather than throwing.
                    if( index >= 0 && index < PlayerData.NumCrates)
                    {
                        entry = _crates[index];
                    }
                }
                break;

            case Lists.CreateRewards:
                {
                    if( index >= 0 && index < _crateRewards.Count)
                    {
                        entry = _crateRewards[index];
                    }
                }
                break;

            case Lists.PurchasableCrates:
                {
                    if( index >= 0 && index < _shopCrates.Count )
                    {
                        entry = _shopCrates[index];
                    }
                }
                break;

            case Lists.RewardedCrate:
                {
                    entry = _rewardedCrate;
                }
                break;
            case Lists.SelectedCrate:
                {
                    entry = _selectedCrate;
                }
                break;
            case Lists.ShortestUnlockCrate:
                {
                    // Picks the occupied slot with the least TimeTillOpen. The strict comparison
                    // keeps the earlier slot on ties: times 300, 120, 120 pick slot 1. Returns
                    // null when every slot is empty.
                    GUICrate foundCrate = null;
                    for (int i = 0; i < PlayerData.NumCrates; i++)
                    {
                        if (_crates[i].PendingCrate != null)
                        {
                            if (foundCrate == null)
                            {
                                foundCrate = _crates[i];
                            }
                            else if (_crates[i].PendingCrate.TimeTillOpen < foundCrate.PendingCrate.TimeTillOpen)
                            {
                                foundCrate = _crates[i];
                            }
                        }
                    }

                    entry = foundCrate; 
                }
                break;
        }

        return entry;
    }

    private string GetCrateState(int state)
    {
        string returnString = string.Empty;

        switch ((States)state)
        {
            case States.CrateRewardSlotAvailable:
                {
                    // Becomes Enabled when any slot is empty.
                    returnString = "Disabled";    
                    
                    for (int i = 0; i < PlayerData.NumCrates; i++)
                    {
                        if( null == _crates[i].PendingCrate )
                        {
                            returnString = "Enabled";
                        }
                    }
                }
                break;
            case States.RewardedCrate:
                {
                    // Reads CrateManager directly rather than the _rewardedCrate wrapper, which
                    // only changes on SyncCrates.
                    if (null != Singleton<CrateManager>.Instance.RewardedCrate)
                    {
                        returnString = "Enabled";
                    }
                    else
                    {
                        returnString = "Disabled";
                    }
                }
                break;
        }

        return returnString;
    }

    private string GetStarState(int id)
    {
        string returnString = string.Empty;

        switch ((StarStates)id)
        {
            case StarStates.ReinforcementStarsEarned:
                {
                    // Shows the last battle's stars, forced to "0" when no reward is pending or
                    // the value lies outside 0 to 3. For example, 4 shows as "0".
                    int state = Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.LastBattleResult;
                    if (Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.NumberPending == 0 || 
                        state < 0 ||
                        state > 3)
                    {
                        state = 0;
                    }
                    returnString = state.ToString();
                }
                break;
        }

        return returnString;
    }

    private string GetNotificationReminderState(int state)
    {
        string returnString = string.Empty;

        switch ((NotificationReminderState)state)
        {
            case NotificationReminderState.NotificationReminderToDisplay:
                {                    
                    returnString = "Disabled";
                    // The reminder shows only after the tutorial is complete and before the player
                    // has seen it. It also needs some slot to have an opening crate whose
                    // OpenDuration exceeds 900.
                    if( !Singleton<PlayerManager>.Instance.DefaultPlayer.MobileNotificationsData.RemindNotificationAppeared 
                        && Singleton<TutorialManager>.Instance.TutorialComplete )
                    {
                        foreach (GUICrate crate in _crates)
                        {
                            if (crate.PendingCrate != null && crate.PendingCrate.Opening && crate.PendingCrate.CrateType.OpenDuration > 900)
                            {
                                returnString = "Enabled";
                                break;
                            }
                        }
                    }
                }
                break;
        }

        return returnString;
    }

    #endregion

    /// <summary>
    /// Needs to run after CrateManager's data changes for the wrappers to reflect it. Setting
    /// PendingCrate also refreshes each slot wrapper's display id.
    /// </summary>
    public void SyncCrates()
    {
        // Sync the crates
        for (int i = 0; i < PlayerData.NumCrates; ++i)
        {
            _crates[i].PendingCrate = Singleton<CrateManager>.Instance.PlayerData.CrateSlots[i];
        }

        // Sync the reward list
        _crateRewards.Clear();

        List<CrateReward> crateList = Singleton<CrateManager>.Instance.CurrentReward;
        if (null != crateList)
        {
            // Each reward gets a new GUICrateReward, so entries handed out before this sync are no
            // longer in the list.
            for (int i = 0; i < crateList.Count; ++i)
            {
                GUICrateReward uiReward = new GUICrateReward();
                uiReward.SetCrateReward(crateList[i]);

                _crateRewards.Add(uiReward);
            }        
        }

        // sync the shop crates
        _shopCrates.Clear();
        // Only definitions flagged DisplayInShop become shop entries, each a new GUICrate with the
        // shop definition set and no pending crate.
        int numCrates = GameData<GameData_Crates>.Instance.NumCrates;
        for (int i = 0; i < numCrates; i++)
        {
            CrateDefinition crate = GameData<GameData_Crates>.Instance.GetCrate(i);
            if (crate.DisplayInShop)
            {
                GUICrate uiCrate = new GUICrate();
                uiCrate.CrateDefinition = crate;
                _shopCrates.Add(uiCrate);
            }
        }

        _rewardedCrate.PendingCrate = Singleton<CrateManager>.Instance.RewardedCrate;
      
        // The special crate views are looked up by fixed crate ids in the crate game data.
        GUIFreeCrate.Instance.CrateDefinition       = GameData<GameData_Crates>.Instance.GetCrate( "Free" );
        GUIReinforcementsCrate.Instance.CrateDefinition = GameData<GameData_Crates>.Instance.GetCrate("Reinforcements");
        GUIPromoCrate.Instance.CrateDefinition = GameData<GameData_Crates>.Instance.GetCrate("Promo");
		GUIPromoCrate2.Instance.CrateDefinition = GameData<GameData_Crates>.Instance.GetCrate("Promo2");
		GUIPromoE3Crate.Instance.CrateDefinition = GameData<GameData_Crates>.Instance.GetCrate("E3Promo");
    }



    private void ExecuteFunction(int function)
    {
        switch ((Functions)function)
        {
            case Functions.ClearCrateCollect:
                {
                    // Lets every slot forget the crate it was collecting, so WorldModel no longer
                    // falls back to it.
                    for (int i = 0; i < PlayerData.NumCrates; i++)
                    {
                        _crates[i].ClearCollectCrate();
                    }
                }
                break;
            case Functions.ClearReinforcementState:
				{
					if (null != Singleton<CrateManager>.Instance)
					{
						// Zeroing the last battle result makes ReinforcementStart equal
						// ReinforcementEnd and the star state read "0".
						Singleton<CrateManager>.Instance.PlayerData.ReinforcementsReward.LastBattleResult = 0;
					}
				}
				break;
            case Functions.AcceptNotifications:
                SetCrateNotifications(true);
                break;
            case Functions.DismissNotifications:
                SetCrateNotifications(false);
                break;
        }
    }

    /// <summary>
    /// Stores the player's choice when a default player exists. Only accepting also registers every
    /// notification for the platform.
    /// </summary>
    void SetCrateNotifications(bool value)
    {
        if (Singleton<PlayerManager>.Instance.DefaultPlayer != null)
        {
            Singleton<PlayerManager>.Instance.DefaultPlayer.MobileNotificationsData.AcceptCrateNotificationPopup(value);
        }

        if (value && Singleton<NotificationSystem>.Instance != null)
        {
            Singleton<NotificationSystem>.Instance.RegisterAllNotificationsForPlatform();
        }
    }

}
