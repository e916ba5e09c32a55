using System;

/// <summary>
/// When a card is released (UTC). Before that it is time locked and shown as coming soon.
/// </summary>
public class ReleaseDateDefinition
{
    public DateTime ReleaseDate { get; set; }
}
