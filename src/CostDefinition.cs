/// <summary>
/// Command points it costs to play the card.
/// </summary>
public class CostDefinition
{
    private int _cost;

    public int Cost
    {
        get { return _cost; }
        set { _cost = value; }
    }
}
