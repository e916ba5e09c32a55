/*
 * Collects bundle in-app purchase transactions, keyed by transaction id, and shows their combined
 * rewards through the label, sprite and function callbacks that the constructor hands to the
 * UIMappings base. AddBundleItems stores each transaction once. GetLabel and GetSprite build
 * crate, premium and supplies values from every stored transaction each time they are called.
 * CollectReward passes the crate to the crate manager for a reveal and calls Purchased on each
 * transaction. The shared _clearOnNextAdd flag ties a collect to the next add: after a collect,
 * further collects skip Purchased, and the next AddBundleItems empties the dictionary before
 * storing anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

    public class GUIBundleIAPManager : UIMappings
    {
        public const string MappingCategory = "BundleIAPManager";
		public static GUIBundleIAPManager Instance = null;

        public GUIBundleIAPManager()
        {
            AddLabels(typeof(Labels), GetLabel, null);
            AddSprites(typeof(Sprites), GetSprite);
            AddFunctions(typeof(Functions), ExecuteFunction);
        }
		
        /// <summary>
        /// Builds a throwaway instance whose constructor wires the callbacks, then registers it
        /// under MappingCategory.
        /// </summary>
        public static void RegisterUIMappings()
		{
			GUIBundleIAPManager mappings = new GUIBundleIAPManager();
            mappings.RegisterMappings(MappingCategory);
            mappings = null;
        }

        public void ClearBundleItems()
        {
             _purchasedItems.Clear();
        }

        /// <summary>
        /// A transaction id already present is ignored, so the first record for an id wins and a
        /// repeated store callback cannot double its rewards.
        /// </summary>
        public void AddBundleItems(BundleItemIAP iap, string transactionId, string storeProductId, string receipt, string receiptSigniture, int count)
        {
            // Clearing is deferred to here rather than done in CollectReward, so the collected
            // purchase stays readable until a new one arrives.
            if (_clearOnNextAdd)
            {
                _clearOnNextAdd = false;
                ClearBundleItems();
            }

            if (!_purchasedItems.ContainsKey(transactionId))
            {
                _purchasedItems.Add(transactionId, new Transaction(iap, transactionId, storeProductId, receipt, receiptSigniture, count));
            }
        }

        private string GetLabel(int label)
        {
            string text = string.Empty;
            switch((Labels)label)
            {
                case Labels.PurchasedItemTitle : text = "****"; break; // can be used for something like 'You got a bundle'.
                // Looks up the crate's display name by the UID of its id in the CrateNames table;
                // the label stays empty when no transaction rewards a crate.
                case Labels.PurchasedItemReward1String: { string crateId = GetCrateId(); if (!string.IsNullOrEmpty(crateId)) { LocalisationTable table = Singleton<LocalisationManager>.Instance.GetTable(_sCrateNames); text = table.GetString(StringUID.GenerateUID(crateId)); } break; }
                case Labels.PurchasedItemSupplies: text = GUIString.CommaDelimit(GetSuppliesAmount()); break;
                case Labels.PurchasedItemPremium: text = GUIString.CommaDelimit(GetGoldAmount()); break;
            }

            return text;
        }

        /// <summary>
        /// Returns the first non-empty RewardedCrate in dictionary enumeration order, or null if
        /// there is none. With several crate transactions, only one crate is named, shown and
        /// revealed.
        /// </summary>
        private string GetCrateId()
        {
            foreach (var pair in _purchasedItems)
            {
                if (!string.IsNullOrEmpty(pair.Value.BundleItemIAP.RewardedCrate))
                {
                    return pair.Value.BundleItemIAP.RewardedCrate;
                }
            }

            return null;
        }

        /// <summary>
        /// Sums PremiumAmount times Count and skips non-positive amounts; for example 100 x1 plus
        /// 50 x3 gives 250.
        /// </summary>
        private int GetGoldAmount()
        {
            int gold = 0;
            foreach (var pair in _purchasedItems)
            {
                if (pair.Value.BundleItemIAP.PremiumAmount > 0)
                {
                    gold += pair.Value.BundleItemIAP.PremiumAmount * pair.Value.Count;
                }
            }

            return gold;
        }

        /// <summary>
        /// Same sum as GetGoldAmount, over SuppliesAmount; for example 20 x2 plus 0 x5 gives 40.
        /// </summary>
        private int GetSuppliesAmount()
        {
            int supplies = 0;
            foreach (var pair in _purchasedItems)
            {
                if (pair.Value.BundleItemIAP.SuppliesAmount > 0)
                {
                    supplies += pair.Value.BundleItemIAP.SuppliesAmount * pair.Value.Count;
                }
            }

            return supplies;
        }

        private string GetSprite(int sprite)
        {
            string text = string.Empty;

            // Resolves the main reward by priority: a crate, then gold if any, otherwise supplies,
            // which is chosen even when the supplies total is zero.
            if (sprite == (int)Sprites.PurchasedItemMainReward) // Check for any special cases.
            {
                if (! string.IsNullOrEmpty(GetCrateId()))
                {
                    sprite = (int)Sprites.PurchasedItemReward1;
                }
                else if (GetGoldAmount() > 0)
                {
                    sprite = (int)Sprites.PurchasedItemReward2;
                }
                else
                {
                    sprite = (int)Sprites.PurchasedItemReward3;
                }
            }

            switch ((Sprites)sprite)
            {
                // Shows the crate's art; stays empty when GetCrate finds no definition.
                case Sprites.PurchasedItemReward1: { CrateDefinition crateDef = GameData<GameData_Crates>.Instance.GetCrate(GetCrateId()); if (crateDef != null) { text = crateDef.CrateArt; } break; }
                case Sprites.PurchasedItemReward2: 
                {
                    int goldAmount = GetGoldAmount();
                    // Walks the premium IAPs in order. The first entry is always taken, and each
                    // later entry replaces it while goldAmount reaches its PremiumAmount; the walk
                    // stops at the first entry above it. With tiers 100, 500 and 1200 and a gold
                    // total of 600, the 100 model is taken, 500 replaces it, and 1200 ends the
                    // loop.
                    for (int i = 0; i < GameData<GameData_IAPs>.Instance.GetNumPremiumIAPs(); ++i)
                    {
                        if (string.IsNullOrEmpty(text) || goldAmount >= GameData<GameData_IAPs>.Instance.GetPremiumIAP(i).PremiumAmount)
                        {
                            text = GameData<GameData_IAPs>.Instance.GetPremiumIAP(i).DisplayModel;
                        }
                        else
                        {
                            break;
                        }
                    }
                    break; 
                }
                case Sprites.PurchasedItemReward3: 
                {
                    int suppliesAmount = GetSuppliesAmount();
                    // Same tier walk over supply IAPs using the supplies total; the first entry is
                    // the fallback when the total is below every tier.
                    for (int i = 0; i < GameData<GameData_IAPs>.Instance.GetNumSupplyIAPs(); ++i)
                    {
                        if (string.IsNullOrEmpty(text) || suppliesAmount >= GameData<GameData_IAPs>.Instance.GetSupplyIAP(i).SuppliesAmount)
                        {
                            text = GameData<GameData_IAPs>.Instance.GetSupplyIAP(i).DisplayModel;
                        }
                        else
                        {
                            break;
                        }
                    }
                    break; 
                }
            }

            return text;
        }

        private void ExecuteFunction(int function)
        {
            switch ((Functions)function)
            {
                case Functions.CollectReward : 
                {
                    // Get the crate def from our fulfilled crate IAPs and select it for the reveal.
                    AudioManager.Instance.SetMusic(AudioManager.MusicState.OpenCrate, true, AudioManager.FadeType.EarlyFade, 0.40f, 0.80f);
                    // Loads the first crate found into the reused _guiCrate and makes it the crate
                    // manager's selection for the reveal.
                    _guiCrate.CrateDefinition = GameData<GameData_Crates>.Instance.GetCrate(GetCrateId());
                    GUICrateManager.Instance.SelectedCrate = _guiCrate;
                    foreach (var pair in _purchasedItems)
                    {
                        int count = pair.Value.Count;
                        // Crate transactions settle with a count of 1 whatever their stored count,
                        // whether or not their crate is the one shown in the reveal. Non-crate
                        // transactions settle with their full count.
                        if (!string.IsNullOrEmpty(pair.Value.BundleItemIAP.RewardedCrate))
                        {
                            count = 1; // only process 1 of each crate.
                        }
                        // Counts of zero or less are skipped. The flag check makes a second
                        // collect before the next add grant nothing.
                        if (count > 0 && !_clearOnNextAdd)
                        {
                            pair.Value.BundleItemIAP.Purchased(pair.Value.StoreProductId, pair.Value.TransationId, pair.Value.Receipt, pair.Value.ReceiptSigniture, count);
                        }
                    }

                    // The list is not cleared here, so labels and sprites still show this purchase
                    // while the screen stays open (a second collect grants nothing); the next
                    // AddBundleItems empties it before adding.
                    _clearOnNextAdd = true;
                    break;
                }
                case Functions.ShowCrateIfRequired:
                {
                    // Makes the CrateReveal UI visible only when some stored transaction rewards a
                    // crate; otherwise it does nothing.
                    if (! string.IsNullOrEmpty(GetCrateId()))
                    {
                        GUIHelper.SetUIVisible("CrateReveal", true);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The int handed to GetLabel is cast to this enum; values that match no case give an empty
        /// string.
        /// </summary>
        private enum Labels
        {
            PurchasedItemTitle,
            PurchasedItemReward1String,
            PurchasedItemSupplies,
            PurchasedItemPremium,
        }

        private enum Sprites
        {
            PurchasedItemMainReward, // This will work out what the main reward will be and display that thumbnail.
            PurchasedItemReward1,
            PurchasedItemReward2,
            PurchasedItemReward3,
        }

        private enum Functions
        {
            CollectReward, // Fills the crate reveal with the rewarded crate's data and completes the purchases.
            ShowCrateIfRequired // used for the navigation button to pop the crate open if this is an iap to be collected somewhere else.
        }

        /// <summary>
        /// An immutable record of one AddBundleItems call, kept until the dictionary is cleared and
        /// passed back unchanged to Purchased.
        /// </summary>
        private class Transaction
        {
            public readonly BundleItemIAP BundleItemIAP;
            public readonly string TransationId;
            public readonly string StoreProductId;
            public readonly string Receipt;
            public readonly string ReceiptSigniture;
            public readonly int Count;

            public Transaction(BundleItemIAP bundleItemIAP, string transactionId, string storeProductId, string receipt, string receiptSigniture, int count)
            {
                this.TransationId = transactionId;
                this.StoreProductId = storeProductId;
                this.Receipt = receipt;
                this.ReceiptSigniture = receiptSigniture;
                this.BundleItemIAP = bundleItemIAP;
                this.Count = count;
            }
        }

        /// <summary>
        /// Set by CollectReward and reset by the next AddBundleItems; while it is set,
        /// CollectReward does not call Purchased.
        /// </summary>
        private bool _clearOnNextAdd;
        /// <summary>
        /// Keyed by transaction id, which is what rejects duplicate adds.
        /// </summary>
        private Dictionary<string, Transaction> _purchasedItems = new Dictionary<string, Transaction>();
        /// <summary>
        /// A single GUICrate is reused for every collect; each collect overwrites its definition.
        /// </summary>
        private GUICrate _guiCrate = new GUICrate();

        /// <summary>
        /// The table UID is computed once and shared by every label lookup.
        /// </summary>
        private static readonly int _sCrateNames = StringUID.GenerateUID("CrateNames");
    }
