/*
 * Keeps bought IAP ids without duplicates: AddIAPPurchase ignores an id already present, and Load
 * clears the list and then adds every stored id through it, so repeated ids in saved data collapse
 * to one. Save writes the ids in insertion order as the IAPs array.
 */
using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// The one-off IAPs (special offers) the player has bought, by IAP id.
/// </summary>
public class PlayerPurchases
{
    private List<string> _iapPurchases = new List<string>();

    public bool HasPurchasedIAP(string id)
    {
        return _iapPurchases.Contains(id);
    }

    public void AddIAPPurchase(string id)
    {
        if (!_iapPurchases.Contains(id))
        {
            _iapPurchases.Add(id);
        }
    }

    public void RemoveIAPPurchase(string id)
    {
        _iapPurchases.Remove(id);
    }

    public void Load(DatabaseObject data)
    {
        _iapPurchases.Clear();
        DatabaseArray purchases = data.GetArray("IAPs");
        // A null IAPs array leaves the list empty.
        if (purchases != null)
        {
            for (int i = 0; i < purchases.Count; i++)
            {
                AddIAPPurchase(purchases.GetString(i));
            }
        }
    }

    public void Save(DatabaseObject data)
    {
        DatabaseArray purchases = new DatabaseArray();
        foreach (string id in _iapPurchases)
        {
            purchases.Add(id);
        }
        data.Set("IAPs", purchases);
    }
}
