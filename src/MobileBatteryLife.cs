/// <summary>
/// The device's battery level in percent, as mobile devices report it.
/// </summary>
public static class MobileBatteryLife
{
    /// <summary>
    /// -1 when the level is unknown, as on this desktop build.
    /// </summary>
    public static float GetCurrentBatteryLevel()
    {
        return -1.0f;
    }
}
