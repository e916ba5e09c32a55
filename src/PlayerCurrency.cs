/*
 * Loads and saves both balances under the keys Premium and Supplies of a database object; a key
 * missing on load reads as 0, and the setters accept any int, negatives included.
 */
using PlayerIOClient;

/// <summary>
/// The player's currencies: Premium (gold) and Supplies.
/// </summary>
public class PlayerCurrency
{
    private int _premium;
    private int _supplies;

    public int Premium
    {
        get { return _premium; }
        set { _premium = value; }
    }

    public int Supplies
    {
        get { return _supplies; }
        set { _supplies = value; }
    }

    public void Load(DatabaseObject data)
    {
        Premium = data.GetInt("Premium", 0);
        Supplies = data.GetInt("Supplies", 0);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("Premium", Premium);
        data.Set("Supplies", Supplies);
    }
}
