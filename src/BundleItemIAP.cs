/*
 * Grants a bundle's premium, supplies and crate rewards when a store purchase arrives, and holds
 * back the store acknowledgement until a player save has finished. Purchased grants the rewards,
 * asks for a save and queues the purchase. PlayerSaveBegin moves the queued purchases into the
 * saving list, and PlayerSaveFinished acknowledges them to Store and empties that list. The save
 * handlers are attached only while a purchase is pending. A checksum over the reward fields can be
 * stored once and checked later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BundleItemIAP
{
	/// <summary>
	/// Keeps one purchase so it can be acknowledged after the save, matched by product id and
	/// transaction id.
	/// </summary>
	internal class PurchaseInstance
	{
		public readonly string StoreProductId;
		public readonly string TransactionId;
		public readonly string Receipt;
		public readonly string ReceiptSigniture;

		public readonly int Count;

		public PurchaseInstance(string storeProductId, string transactionId, string receipt, string receiptSigniture, int count)
		{
			StoreProductId = storeProductId;
			TransactionId = transactionId;
			Receipt = receipt;
			ReceiptSigniture = receiptSigniture;
			Count = count;
		}
	}

	public string Id;

	/// <summary>
	/// The Premium currency amount given upon successful purchase of the item
	/// </summary>
	public int PremiumAmount;

	/// <summary>
	/// The Supplies currency amount given upon successful purchase of the item
	/// </summary>
	public int SuppliesAmount;

	/// <summary>
	/// The ID of the crate to be rewarded upon successful purchase of the item
	/// </summary>
	public string RewardedCrate;

	public string ReportingId;
    public string StoreIdentifier;

    /// <summary>
    /// Stays zero until InitialiseCRC runs, so ValidateCRC compares against zero before then.
    /// </summary>
    private int _crc = 0;

	private List<PurchaseInstance> _purchasesWaitingToSave = new List<PurchaseInstance>();	// Queue of purchases made while current saving in progress
	private List<PurchaseInstance> _purchasesSaving = new List<PurchaseInstance>();			// Queue of purchases that hae been saved out and are now awaiting the acknowledge

	public void Purchased(string storeProductId, string transactionId, string receipt, string receiptSigniture, int count)
	{
		// If purchase is in process, exit out
		if(IsPurchaseProcessing(storeProductId, transactionId))
		{
			// A repeated delivery of a product and transaction that is still queued or saving
			// grants nothing a second time.
			return;
		}

		// Register to save events only the first time a purchase
		if(_purchasesSaving.Count == 0 && _purchasesWaitingToSave.Count == 0)
		{
			// The handlers stay attached while either list holds a purchase, so checking both
			// lists keeps them from being added twice.
			Singleton<PlayerManager>.Instance.DefaultPlayer.OnSaveBegin += PlayerSaveBegin;
			Singleton<PlayerManager>.Instance.DefaultPlayer.OnSaveFinished += PlayerSaveFinished;
		}

		// Premium
		if (PremiumAmount > 0)
		{
			// Rewards scale with count: PremiumAmount 100 and count 3 add 300 to both Premium and
			// PremiumPurchased.
			Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerStats.PremiumPurchased += PremiumAmount * count;
			Singleton<PlayerManager>.Instance.DefaultPlayer.Currency.Premium += PremiumAmount * count;
		}

		// Supplies
		if (SuppliesAmount > 0)
		{
			Singleton<PlayerManager>.Instance.DefaultPlayer.Currency.Supplies += SuppliesAmount * count;
		}

		// Crate
		if (!string.IsNullOrEmpty(RewardedCrate))
		{
			int arena = Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerRating.Arena;
			Singleton<CrateManager>.Instance.GenerateReward(GameData<GameData_Crates>.Instance.GetCrate(RewardedCrate), arena, true);
		}

		// The save asked for here is the one that later moves this purchase into the saving list
		// and leads to its acknowledgement.
		Singleton<PlayerManager>.Instance.DefaultPlayer.RequestSave();

		// Add to purchase queue
		_purchasesWaitingToSave.Add(new PurchaseInstance(storeProductId, transactionId, receipt, receiptSigniture, count));
	}

	public void PlayerSaveBegin()
	{
		// Move all purchases awaiting save to saving
		for(int i = 0; i < _purchasesWaitingToSave.Count; i++)
		{
			// Only purchases queued before this save began are moved, so a purchase that arrives
			// mid-save waits for the next save.
			_purchasesSaving.Add(_purchasesWaitingToSave[i]);
		}

		// Empty awaiting save queue
		_purchasesWaitingToSave.Clear();
	}

	public void PlayerSaveFinished()
	{
		// Acknowledge every purchase that was just saved
		for(int i = 0; i < _purchasesSaving.Count; i++)
		{
			Store.Instance.CompletePurchase(_purchasesSaving[i].TransactionId, _purchasesSaving[i].StoreProductId, _purchasesSaving[i].Count);
		}

		// Clear the purchases that were acknowledged
		_purchasesSaving.Clear();

		// If there not in process, unregister from save events until next purchase
		if(_purchasesWaitingToSave.Count == 0)
		{
			// If purchases arrived during the save, the handlers stay attached so the next save
			// can acknowledge them.
			Singleton<PlayerManager>.Instance.DefaultPlayer.OnSaveBegin -= PlayerSaveBegin;
			Singleton<PlayerManager>.Instance.DefaultPlayer.OnSaveFinished -= PlayerSaveFinished;
		}
	}

	public void InitialiseCRC()
	{
		// Call after the reward fields are set. ValidateCRC then fails if PremiumAmount,
		// SuppliesAmount or RewardedCrate changes, while Id and the store fields are not covered.
		_crc = CalculateCRC();
	}

	private int CalculateCRC()
	{
		uint crc = 0;

		StringUID.InitialiseCRCGeneration(ref crc);
		StringUID.CRCGenerationAddInt(PremiumAmount, ref crc);
		StringUID.CRCGenerationAddInt(SuppliesAmount, ref crc);
		StringUID.CRCGenerationAddString(RewardedCrate, ref crc);
		StringUID.FinaliseCRCGeneration(ref crc);

		return (int)crc;
	}

	public bool ValidateCRC()
	{
		return (_crc == CalculateCRC());
	}

	// Returns true if this purchase is already in the process of being saved/acknowledged
	private bool IsPurchaseProcessing(string storeProductId, string transactionId)
	{
		for(int i = 0; i < _purchasesSaving.Count; i++)
		{
			// Both ids must match. The same transaction id under a different product id counts as
			// a new purchase.
			if(_purchasesSaving[i].StoreProductId == storeProductId && _purchasesSaving[i].TransactionId == transactionId)
			{
				return true;
			}
		}

		for(int i = 0; i < _purchasesWaitingToSave.Count; i++)
		{
			if(_purchasesWaitingToSave[i].StoreProductId == storeProductId && _purchasesWaitingToSave[i].TransactionId == transactionId)
			{
				return true;
			}
		}

		return false;
	}
}
