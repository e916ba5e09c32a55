/// <summary>
/// One line of an opened crate's reward: either copies of one card (Card) or supplies
/// (Card null, Supplies above 0).
/// </summary>
public class CrateReward
{
    public CrateReward(Card card)
    {
        Card = card;
    }

    public CrateReward(int supplies)
    {
        Supplies = supplies;
    }

    public Card Card { get; private set; }

    public int Supplies { get; private set; }
}
