/// <summary>
/// One line of an opened crate's reward: either copies of one card (Card) or supplies
/// (Card null, Supplies above 0).
/// </summary>
public class CrateReward
{
    private Card _card;
    private int _supplies;

    public CrateReward(Card card)
    {
        _card = card;
    }

    public CrateReward(int supplies)
    {
        _supplies = supplies;
    }

    public Card Card
    {
        get { return _card; }
    }

    public int Supplies
    {
        get { return _supplies; }
    }
}
