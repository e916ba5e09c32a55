using System;

/// <summary>
/// When a card is released (UTC). Before that it is time locked and shown as coming soon.
/// </summary>
public class ReleaseDateDefinition
{
    private DateTime _releaseDate;

    public DateTime ReleaseDate
    {
        get { return _releaseDate; }
        set { _releaseDate = value; }
    }
}
