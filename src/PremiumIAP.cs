/// <summary>
/// A gold (premium currency) pack from the IAPs table: how much gold it gives and the art that
/// shows that much gold.
/// </summary>
public class PremiumIAP
{
    public int PremiumAmount { get; set; }

    public string DisplayModel { get; set; }
}
