/*
 * Keeps the player's special offer state in a SpecialOffersPlayerData and runs its lifecycle.
 * Update expires the active offer and picks a new applicable one. It also syncs the seasonal
 * offers with the current promotional season and checks card promotions, then saves and refreshes
 * the offers GUI once if anything changed. The tab attractor data's CurrentSpecialOffer is kept
 * equal to the active item's id, so the store tab can flag a new offer. Arena progress unlocks the
 * theater promo offers. Every public method except DebugUnpurchaseAll does nothing while
 * PlayerData is null.
 */
using UnityEngine;

public class SpecialOffersManager : Singleton<SpecialOffersManager>
{
    private SpecialOffersPlayerData _playerData;

    #region Public

    public void Update()
    {
        var player = Singleton<PlayerManager>.Instance.DefaultPlayer;

        if (PlayerData != null && player != null)
        {
            bool changed = false;

            if (PlayerData.ActiveItem != null)
            {
                // The offer is live from ActiveEnd minus ActivePeriod up to ActiveEnd. For
                // example, with a 24h period and an end of 18:00 it is live from 18:00 the day
                // before. A current time past the end, or before that start (such as a clock set
                // back), clears the offer.
                if (TimeManager.Now > PlayerData.ActiveEnd || TimeManager.Now < PlayerData.ActiveEnd - PlayerData.ActiveItem.Group.ActivePeriod)
                {
                    changed = true;
                    PlayerData.ActiveItem = null;

                    // Clearing the stored id keeps the tab marker from pointing at an expired
                    // offer.
                    player.TabAttractorsData.CurrentSpecialOffer = string.Empty;
                }
            }

            if (PlayerData.ActiveItem == null)
            {
                SpecialOffersItem itemToOffer;
                System.DateTime triggerTime;
                if (GameData<GameData_SpecialOffers>.Instance.FindApplicableOffer(PlayerData, out itemToOffer, out triggerTime))
                {
                    changed = true;

                    if (itemToOffer.Group.OfferType == GameData_SpecialOffers.OfferTypes.TimedCratePurchase)
                    {
                        // Timed crate offers have SetDynamicPurchased called with 0 each time they
                        // are chosen, before they become active.
                        PlayerData.SetDynamicPurchased(itemToOffer, 0);
                    }

                    PlayerData.ActiveItem = itemToOffer;
                    // The end is counted from the trigger time, not from now. A trigger at 10:00
                    // with a 2h period ends at 12:00, so an offer found late has less time left.
                    PlayerData.ActiveEnd = triggerTime + PlayerData.ActiveItem.Group.ActivePeriod;

                    player.TabAttractorsData.CurrentSpecialOffer = PlayerData.ActiveItem == null ? string.Empty : PlayerData.ActiveItem.Id;
                    // Marking the offer unchecked lets the tab attractor flag the new offer until
                    // the player looks at it.
                    player.TabAttractorsData.SpecialOfferChecked = false;
                    Singleton<TabAttractorsSystem>.Instance.RefreshTabAttractors();
                }
            }

            if (GameData<GameData_PromotionalSeasons>.Instance.CurrentSeason != null)
            {
                // Seasonal offers are rebuilt when none exist yet or when the stored season id
                // differs from the current season.
                if (PlayerData.SeasonalItems == null || PlayerData.ActivePromotionalSeason != GameData<GameData_PromotionalSeasons>.Instance.CurrentSeason.Id)
                {
                    changed = true;

                    GameData<GameData_SpecialOffers>.Instance.FindSeasonalOffers(PlayerData, GameData<GameData_PromotionalSeasons>.Instance.CurrentSeason.Id);
                }
            }
            else if (PlayerData.SeasonalItems != null)
            {
                changed = true;

                PlayerData.SeasonalItems = null;
            }

            if (GameData<GameData_SpecialOffers>.Instance.FindCardPromotions(PlayerData))
            {
                changed = true;
            }

            if (changed)
            {
                // All changes from this pass are saved and shown together in one call, not once
                // per change.
                Singleton<PlayerManager>.Instance.DefaultPlayer.RequestSaveIfDefaultPlayer();
                GUISpecialOffersManager.Instance.RefreshItems();
            }
        }
    }

    public SpecialOffersItem CurrentOffer
    {
        get
        {
            return PlayerData == null ? null : PlayerData.ActiveItem;
        }
    }

    public void ActivateOffer(SpecialOffersItem item)
    {
        if (PlayerData != null)
        {
            // The tab attractor fields and the save request are touched only when the active item
            // actually changes.
            if (PlayerData.ActiveItem != item)
            {
                var player = Singleton<PlayerManager>.Instance.DefaultPlayer;

                player.TabAttractorsData.CurrentSpecialOffer = item == null ? string.Empty : item.Id;
                player.TabAttractorsData.SpecialOfferChecked = false;
                player.TabAttractorsData.RequestSaveAndRefresh();
            }

            PlayerData.ActiveItem = item;
            // Reactivating the same item restarts its period from now; a null item has no period.
            if (item != null)
            {
                PlayerData.ActiveEnd = TimeManager.Now + PlayerData.ActiveItem.Group.ActivePeriod;
            }

            GUISpecialOffersManager.Instance.RefreshItems();
        }
    }

    public void UnlockOffer(SpecialOffersItem item)
    {
        if (PlayerData != null)
        {
            PlayerData.UnlockItem(item);
        }
    }

    public float CurrentOfferTimeRemaining
    {
        get
        {
            // The result goes negative once ActiveEnd has passed, and ActiveEnd keeps its old
            // value after the item is cleared.
            return PlayerData == null ? 0.0f : (float)(PlayerData.ActiveEnd - TimeManager.Now).TotalSeconds;
        }
    }

    public bool HasBeenPurchased(SpecialOffersItem item)
    {
        // Seasonal items are never reported as purchased
        if (item.Group.OfferType == GameData_SpecialOffers.OfferTypes.Seasonal)
        {
            return false;
        }

        return PlayerData == null ? false : PlayerData.HasBeenPurchased(item);
    }

    public void ArenaPromotion(int arena, bool arenaChanged)
    {
        if (PlayerData != null)
        {
            {
                SpecialOffersGroup group = GameData<GameData_SpecialOffers>.Instance.GetGroup("TheaterPromo");
                if (group != null)
                {
                    // Arenas below 2 do nothing. For arena 4, TheaterPromo2 to TheaterPromo4 are
                    // unlocked, and TheaterPromo4 is also activated only when arenaChanged is
                    // true.
                    for (int i = 2; i <= arena; ++i)
                    {
                        SpecialOffersItem item = group.GetItem("TheaterPromo" + i);
                        if (item != null)
                        {
                            UnlockOffer(item);
                            if (arenaChanged && i == arena)
                            {
                                ActivateOffer(item);
                            }
                        }

                        // The epic crate offers are unlocked once per call when the loop reaches
                        // arena 2, whether or not TheaterPromo2 exists.
                        if (i == 2)
                        {
                            FirstTheaterOffers();
                        }
                    }
                }
            }
        }
    }

    //Offers unlocked once the player has reached arena 2
    public void FirstTheaterOffers()
    {
        if (PlayerData != null)
        {
            SpecialOffersGroup group = GameData<GameData_SpecialOffers>.Instance.GetGroup("EpicCrateOffer");
            if (group != null)
            {
                foreach (SpecialOffersItem item in group.Items)
                {
                    UnlockOffer(item);
                }
            }
        }
    }
    #endregion

    #region Testing

    /// <summary>
    /// Only the active item is cleared; the tab attractor id is left as is and no save is
    /// requested, so the next Update may choose a new offer.
    /// </summary>
    public void DebugClearActive()
    {
        if (PlayerData != null)
        {
            PlayerData.ActiveItem = null;
        }
    }

    public void DebugLockAll(bool lockAll)
    {
        if (PlayerData != null)
        {
            PlayerData.DebugLockAll(lockAll);
        }
    }

    /// <summary>
    /// This removes the IAP purchase for every item in every offer group, then saves once; it does
    /// not depend on PlayerData.
    /// </summary>
    public void DebugUnpurchaseAll()
    {
        for (int group = 0; group < GameData<GameData_SpecialOffers>.Instance.NumGroups; ++group)
        {
            SpecialOffersGroup offersGroup = GameData<GameData_SpecialOffers>.Instance.GetGroup(group);

            for (int itemIdx = 0; itemIdx < offersGroup.Items.Length; ++itemIdx)
            {
                Singleton<PlayerManager>.Instance.DefaultPlayer.Purchases.RemoveIAPPurchase(offersGroup.Items[itemIdx].IAPId);
            }
        }

        Singleton<PlayerManager>.Instance.DefaultPlayer.RequestSave();
    }

    #endregion

    #region Accessors

    public SpecialOffersPlayerData PlayerData
    {
        get
        {
            return _playerData;
        }
        set
        {
            // Assigning new player data refreshes the offers GUI straight away, so it reflects the
            // new state without waiting for Update.
            _playerData = value;
            GUISpecialOffersManager.Instance.RefreshItems();
        }
    }

    #endregion
}
