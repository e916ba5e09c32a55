using PlayerIOClient;

/// <summary>
/// The player's currencies: Premium (gold) and Supplies.
/// </summary>
public class PlayerCurrency
{
    public int Premium { get; set; }

    public int Supplies { get; set; }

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
