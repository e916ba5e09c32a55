/// <summary>
/// The kinds of reward whose gain the UI animates with a value ticker.
/// </summary>
public class RewardAnimationManager
{
    public enum RewardType
    {
        XP,
        Medals,
    }
}
