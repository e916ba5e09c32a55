/// <summary>
/// Shows the arena promotion popup once for each arena the player is promoted into: a promotion
/// to an arena no higher than the last one shown brings up nothing. The arena's special offers are
/// handed on each time.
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
        bool arenaChanged = arena > _lastDisplayedArena;
        if (arenaChanged)
        {
            _lastDisplayedArena = arena;
            GUIHelper.SetUIVisible(PopupName, true);
        }
        // The special offers that come with the arena are unlocked, and on a change activated.
        Singleton<SpecialOffersManager>.Instance.ArenaPromotion(arena, arenaChanged);
    }
}
