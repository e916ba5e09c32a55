/// <summary>
/// A gold (premium currency) pack from the IAPs table: how much gold it gives and the art that
/// shows that much gold.
/// </summary>
public class PremiumIAP
{
    private int _premiumAmount;
    private string _displayModel;

    public int PremiumAmount
    {
        get { return _premiumAmount; }
        set { _premiumAmount = value; }
    }

    public string DisplayModel
    {
        get { return _displayModel; }
        set { _displayModel = value; }
    }
}
