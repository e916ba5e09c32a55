/// <summary>
/// A supplies pack from the IAPs table: how many supplies it gives and the art that shows that
/// many supplies.
/// </summary>
public class SupplyIAP
{
    private int _suppliesAmount;
    private string _displayModel;

    public int SuppliesAmount
    {
        get { return _suppliesAmount; }
        set { _suppliesAmount = value; }
    }

    public string DisplayModel
    {
        get { return _displayModel; }
        set { _displayModel = value; }
    }
}
