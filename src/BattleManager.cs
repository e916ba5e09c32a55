/// <summary>
/// Holds the battle being played or watched.
/// </summary>
public class BattleManager : Singleton<BattleManager>
{
    private BattleRoom _currentGame;

    /// <summary>
    /// The current battle room, or null outside a battle.
    /// </summary>
    public BattleRoom CurrentGame
    {
        get { return _currentGame; }
        set { _currentGame = value; }
    }
}
