/// <summary>
/// The tools' player search: remembers the player last opened on the player info screen.
/// </summary>
public class PlayerSearchTool : Singleton<PlayerSearchTool>
{
    private Player _lastViewedPlayer;

    public Player LastViewedPlayer
    {
        get { return _lastViewedPlayer; }
        set { _lastViewedPlayer = value; }
    }
}
