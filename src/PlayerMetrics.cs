/// <summary>
/// Figures about the default player for analytics.
/// </summary>
public static class PlayerMetrics
{
    /// <summary>
    /// Whole days from the day the default player was created to today; 0 without a ready player.
    /// </summary>
    public static int CalculateRetentionDays()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player == null || !player.Ready)
        {
            return 0;
        }
        return System.Math.Max(0, (TimeManager.Now.Date - player.PlayerStats.CreationTime.Date).Days);
    }
}
