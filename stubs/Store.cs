// Stand-in for the app store's billing service (the platform's in-app purchase SDK and its
// purchase callback). No real store is reached and no one pays: the store answers unpaid, and a
// purchase exists only when a test's own call, SimulatePurchaseForTest, says it was paid. The
// game acknowledges a purchase with CompletePurchase once it has saved what the purchase gave;
// the store records the acknowledgement of a purchase it knows and ignores any other. A bundle or
// special offer whose values no longer match its CRC is refused, as the purchase callback checks.
// A special offer (SpecialOffersIAP) is handed straight to the offer, whose Purchased grants it.
using System;
using System.Collections.Generic;

public class Store
{
    /// <summary>
    /// One paid purchase as the store keeps it.
    /// </summary>
    public class Purchase
    {
        public readonly string TransactionId;
        public readonly string StoreProductId;
        public readonly string Receipt;
        public readonly string ReceiptSigniture;
        public readonly int Count;

        /// <summary>
        /// The count the game acknowledged; 0 until it does.
        /// </summary>
        public int CompletedCount;

        public Purchase(string transactionId, string storeProductId, string receipt, string receiptSigniture, int count)
        {
            TransactionId = transactionId;
            StoreProductId = storeProductId;
            Receipt = receipt;
            ReceiptSigniture = receiptSigniture;
            Count = count;
        }
    }

    private static Store _instance;

    private List<Purchase> _awaitingCompletion = new List<Purchase>();
    private List<Purchase> _completed = new List<Purchase>();

    public static Store Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new Store();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Paid purchases the game has not acknowledged yet.
    /// </summary>
    public IList<Purchase> PurchasesAwaitingCompletion
    {
        get { return _awaitingCompletion.AsReadOnly(); }
    }

    /// <summary>
    /// Purchases the game has acknowledged, in the order it did.
    /// </summary>
    public IList<Purchase> CompletedPurchases
    {
        get { return _completed.AsReadOnly(); }
    }

    /// <summary>
    /// The game's acknowledgement that a purchase is saved. Only a paid purchase that is still
    /// waiting is completed; an unknown or already completed transaction changes nothing.
    /// </summary>
    public void CompletePurchase(string transactionId, string storeProductId, int count)
    {
        for (int i = 0; i < _awaitingCompletion.Count; i++)
        {
            Purchase purchase = _awaitingCompletion[i];
            if (purchase.TransactionId == transactionId && purchase.StoreProductId == storeProductId)
            {
                purchase.CompletedCount = count;
                _awaitingCompletion.RemoveAt(i);
                _completed.Add(purchase);
                return;
            }
        }
    }

    /// <summary>
    /// TEST HOOK - the only way a purchase is paid. Records count of the bundle's product as paid
    /// under transactionId and hands it to the game as the store's purchase callback does: to the
    /// bundle screen (GUIBundleIAPManager.Instance.AddBundleItems), where collecting the reward
    /// grants it. A bundle whose values no longer match its CRC is refused (false, nothing granted or
    /// waiting). A transaction still waiting is handed over again, not paid twice; a completed one
    /// is refused.
    /// </summary>
    public bool SimulatePurchaseForTest(BundleItemIAP bundle, string transactionId, int count)
    {
        if (null == bundle || string.IsNullOrEmpty(transactionId) || count <= 0)
        {
            throw new ArgumentException("A simulated purchase needs a bundle, a transaction id and a count above 0");
        }

        for (int i = 0; i < _completed.Count; i++)
        {
            if (_completed[i].TransactionId == transactionId)
            {
                throw new InvalidOperationException("Transaction " + transactionId + " is already completed");
            }
        }

        if (!bundle.ValidateCRC())
        {
            return false;
        }

        if (null == GUIBundleIAPManager.Instance)
        {
            throw new InvalidOperationException("No bundle screen (GUIBundleIAPManager.Instance) to hand the purchase to");
        }

        Purchase purchase = null;
        for (int i = 0; i < _awaitingCompletion.Count; i++)
        {
            if (_awaitingCompletion[i].TransactionId == transactionId)
            {
                purchase = _awaitingCompletion[i];
            }
        }

        if (null == purchase)
        {
            purchase = new Purchase(transactionId, bundle.StoreIdentifier, "receipt:" + transactionId, "signature:" + transactionId, count);
            _awaitingCompletion.Add(purchase);
        }

        GUIBundleIAPManager.Instance.AddBundleItems(bundle, purchase.TransactionId, purchase.StoreProductId, purchase.Receipt, purchase.ReceiptSigniture, purchase.Count);
        return true;
    }

    /// <summary>
    /// TEST HOOK - the only way a special offer is paid. Records the offer's product as paid under
    /// transactionId and hands it to the offer as the store's purchase callback does: an offer whose
    /// values no longer match its CRC is refused (false, nothing granted); otherwise
    /// SpecialOffersIAP.Purchased grants it (once per offer id) and the purchase is completed.
    /// </summary>
    public bool SimulatePurchaseForTest(SpecialOffersIAP offer, string transactionId)
    {
        if (null == offer || string.IsNullOrEmpty(transactionId))
        {
            throw new ArgumentException("A simulated purchase needs an offer and a transaction id");
        }

        for (int i = 0; i < _completed.Count; i++)
        {
            if (_completed[i].TransactionId == transactionId)
            {
                throw new InvalidOperationException("Transaction " + transactionId + " is already completed");
            }
        }

        if (!offer.ValidateCRC())
        {
            return false;
        }

        offer.Purchased();
        Purchase purchase = new Purchase(transactionId, offer.StoreIdentifier, "receipt:" + transactionId, "signature:" + transactionId, 1);
        purchase.CompletedCount = 1;
        _completed.Add(purchase);
        return true;
    }
}
