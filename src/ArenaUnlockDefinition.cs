/// <summary>
/// The arena in which a card unlocks. Arena 0 holds the cards a new player starts with; a card
/// that can never be collected (a spawned unit, a tower) has ArenaType.Undefined.
/// </summary>
public class ArenaUnlockDefinition
{
    private int _arena;

    public int Arena
    {
        get { return _arena; }
        set { _arena = value; }
    }
}
