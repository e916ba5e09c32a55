using DeltaDNA;

namespace DeltaDNASystem
{
	/// <summary>
	/// Defines the transaction event.
	/// </summary>
	public class TransactionEvent
	{
		/// <summary>
		/// Sends the transaction event for a special offer IAP. It is sent before the purchase is
		/// added to the player, so the purchased premium is counted in through the adjustment.
		/// </summary>
		/// <param name="iap">The purchased special offer.</param>
		public static void PurchaseIAP(SpecialOffersIAP iap)
		{
			GameEvent gameEvent = GenericEvent.Generate("transaction", null, true, iap.PremiumAmount);
			gameEvent.AddParam("transactionName", iap.ReportingId);
			gameEvent.AddParam("transactionType", "PURCHASE");
			gameEvent.AddParam("productID", iap.StoreIdentifier);
			gameEvent.AddParam("premiumReceived", iap.PremiumAmount);
			gameEvent.AddParam("suppliesReceived", iap.SuppliesAmount);
			// No crate is sent as an empty string.
			gameEvent.AddParam("crateReceived", iap.RewardedCrate == null ? string.Empty : iap.RewardedCrate);

			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
