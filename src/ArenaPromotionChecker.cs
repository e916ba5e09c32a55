/// <summary>
/// Shows the arena promotion popup once for each arena the player is promoted into: a promotion
/// to an arena no higher than the last one shown brings up nothing.
/// </summary>
public class ArenaPromotionChecker
{
    /// <summary>
    /// Name of the popup's UI element.
    /// </summary>
    public const string PopupName = "ArenaPromotionPopup";

    private int _lastDisplayedArena = 0;

    public ArenaPromotionChecker()
    {
    }

    public void DisplayPopup()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player == null || player.PlayerRating == null)
        {
            return;
        }

        int arena = player.PlayerRating.Arena;
        if (arena > _lastDisplayedArena)
        {
            _lastDisplayedArena = arena;
            GUIHelper.SetUIVisible(PopupName, true);
        }
    }
}
