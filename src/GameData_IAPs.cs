/*
 * Reads each table row through LoadEntry into one of two lists by its Type, so each list keeps
 * table order and the getters index it directly. Clear empties both lists for a reload, and an
 * unknown Type throws with the row's Id.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The in-app purchase packs (data/IAPs.json): gold packs (Type "Premium") and supplies packs
/// (Type "Supply"), each list in table order, which the bundle screen expects to rise in amount.
/// </summary>
public class GameData_IAPs : GameData<GameData_IAPs>
{
    private List<PremiumIAP> _premiumIAPs = new List<PremiumIAP>();
    private List<SupplyIAP> _supplyIAPs = new List<SupplyIAP>();

    public override string TableId()
    {
        return "IAPs";
    }

    public override void Clear()
    {
        _premiumIAPs.Clear();
        _supplyIAPs.Clear();
    }

    public override void LoadEntry()
    {
        // Type is matched exactly and case-sensitively, so "premium" is rejected.
        string type = GetString("Type");
        if (type == "Premium")
        {
            PremiumIAP iap = new PremiumIAP();
            // A missing Amount reads as 0 and a missing DisplayModel as an empty string.
            iap.PremiumAmount = GetInt("Amount", 0);
            iap.DisplayModel = GetString("DisplayModel", string.Empty);
            _premiumIAPs.Add(iap);
        }
        else if (type == "Supply")
        {
            SupplyIAP iap = new SupplyIAP();
            iap.SuppliesAmount = GetInt("Amount", 0);
            iap.DisplayModel = GetString("DisplayModel", string.Empty);
            _supplyIAPs.Add(iap);
        }
        else
        {
            throw new InvalidDataException("IAPs: entry " + GetString("Id") + " has unknown Type '" + type + "'");
        }
    }

    public int GetNumPremiumIAPs()
    {
        return _premiumIAPs.Count;
    }

    public PremiumIAP GetPremiumIAP(int index)
    {
        // The index must be below GetNumPremiumIAPs(); otherwise List indexing throws
        // ArgumentOutOfRangeException.
        return _premiumIAPs[index];
    }

    public int GetNumSupplyIAPs()
    {
        return _supplyIAPs.Count;
    }

    public SupplyIAP GetSupplyIAP(int index)
    {
        return _supplyIAPs[index];
    }
}
