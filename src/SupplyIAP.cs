/// <summary>
/// A supplies pack from the IAPs table: how many supplies it gives and the art that shows that
/// many supplies.
/// </summary>
public class SupplyIAP
{
    public int SuppliesAmount { get; set; }

    public string DisplayModel { get; set; }
}
