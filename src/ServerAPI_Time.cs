using System;

/// <summary>
/// The server's clock, in UTC. Offset moves it (default zero), so a run can play at another date.
/// </summary>
public static class ServerAPI_Time
{
    private static TimeSpan _offset = TimeSpan.Zero;

    public static TimeSpan Offset
    {
        get { return _offset; }
        set { _offset = value; }
    }

    public static DateTime Now
    {
        get { return DateTime.UtcNow + _offset; }
    }
}
