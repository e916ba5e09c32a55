/// <summary>
/// The arena in which a card unlocks. Arena 0 holds the cards a new player starts with; a card
/// that can never be collected (a spawned unit, a tower) has ArenaType.Undefined.
/// </summary>
public class ArenaUnlockDefinition
{
    public int Arena { get; set; }
}
