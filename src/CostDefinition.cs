/// <summary>
/// Command points it costs to play the card.
/// </summary>
public class CostDefinition
{
    public int Cost { get; set; }
}
