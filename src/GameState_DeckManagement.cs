/// <summary>
/// The deck management screen: shows the deck UI in front of the home base, syncs the deck screen
/// with the default player on entry, and while open moves cards whose release date has passed out
/// of the coming soon list.
/// </summary>
public class GameState_DeckManagement : GameState
{
    /// <summary>
    /// Name of the deck screen's UI element.
    /// </summary>
    public const string UIName = "DeckManagement";

    public override void Activate()
    {
        base.Activate();
        GUIHelper.SetUIVisible(UIName, true);
        Singleton<BattleEnvironmentManager>.Instance.ViewingHome = true;
        if (GUIPlayerDeck.Instance != null && Singleton<PlayerManager>.Instance.DefaultPlayer != null)
        {
            GUIPlayerDeck.Instance.SyncCards();
        }
    }

    public override void Deactivate()
    {
        GUIHelper.SetUIVisible(UIName, false);
        Singleton<BattleEnvironmentManager>.Instance.ViewingHome = false;
        base.Deactivate();
    }

    public override void Update(float elapsedTime)
    {
        base.Update(elapsedTime);
        if (GUIPlayerDeck.Instance != null && Singleton<PlayerManager>.Instance.DefaultPlayer != null)
        {
            GUIPlayerDeck.Instance.UpdateComingSoonCards();
        }
    }
}
