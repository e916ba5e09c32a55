/// <summary>
/// Holds the battle being played or watched.
/// </summary>
public class BattleManager : Singleton<BattleManager>
{
    /// <summary>
    /// The current battle room, or null outside a battle.
    /// </summary>
    public BattleRoom CurrentGame { get; set; }
}
