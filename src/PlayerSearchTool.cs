/// <summary>
/// The tools' player search: remembers the player last opened on the player info screen.
/// </summary>
public class PlayerSearchTool : Singleton<PlayerSearchTool>
{
    public Player LastViewedPlayer { get; set; }
}
