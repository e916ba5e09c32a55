using System;

/// <summary>
/// The game's time: server time in UTC, from the one clock of ServerAPI_Time.
/// </summary>
public static class TimeManager
{
    public static DateTime Now
    {
        get { return ServerAPI_Time.Now; }
    }
}
