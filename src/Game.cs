/*
 * Boots in a fixed order: game states, then strings and game data, tab attractors, mapping
 * registration, screen objects, and finally login and the default event before the default player
 * load begins. The player may not be ready when Start ends, so Update polls every frame and wires
 * the screens to it once, when it reports Ready, guarded by _playerSetUp. Each frame Update also
 * steps the server, clan, tool and special-offer systems and hands the offers manager the ready
 * player's data or null. It then advances a live battle simulation and the current game state by
 * the frame's delta time.
 */
using UnityEngine;
using DeltaDNASystem;

/// <summary>
/// The class the engine starts: Awake makes it the instance, Start boots the game (states, data,
/// strings, screens, managers, the default player) and Update ticks what runs every frame.
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, which runs before any Start in the scene, so other objects can reach the game
    /// from their own Start.
    /// </summary>
    public static Game Instance;

    /// <summary>
    /// A value of the scene: set when the build is the tools program.
    /// </summary>
    public bool ToolsMode;

    private ClanStatusChecker _clanStatusChecker;
    private PlayerModificationActionList _modificationActions;
    /// <summary>
    /// Set by SetUpPlayer and never cleared, so the screens are wired to the first ready default
    /// player only.
    /// </summary>
    private bool _playerSetUp;

    public float CurrentFPS
    {
        // A zero delta reports 0 instead of an infinite rate; a 0.02 s frame gives 50.
        get { return Time.deltaTime > 0.0f ? 1.0f / Time.deltaTime : 0.0f; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameState.Register<GameState_UITesting>();
        GameState.Register<GameState_DeckManagement>();
        GameState.Register<GameState_WatchReplay>();

        Singleton<LocalisationManager>.Instance.Load();
        GameDataManager.Instance.LoadAll();
        // Loading a saved player refreshes the tab attractors, so they start first.
        Singleton<TabAttractorsSystem>.Instance.Init();

        // Mappings are registered before screen instances are created, and both happen before the
        // player load starts, so the screens exist when SetUpPlayer syncs them.
        RegisterScreens();
        CreateScreens();

        _clanStatusChecker = new ClanStatusChecker();
        _modificationActions = new PlayerModificationActionList();

        DeltaDNALogin.Login();
        DefaultEvent.Send();
        // This only starts the load; Update wires the player up once it reports Ready.
        Singleton<PlayerManager>.Instance.LoadDefaultPlayer();
    }

    private void RegisterScreens()
    {
        GUIHints.RegisterUIMappings();
        GUICommandPointsPopup.RegisterUIMappings();
        GUIBattleMessages.RegisterUIMappings();
        GUIBattleInfo.RegisterUIMappings();

        GUIPlayerDeck.RegisterUIMappings();
        GUIArenaManager.RegisterUIMappings();
        GUICardInformationViewer.RegisterUIMappings();
        GUICardInformation.RegisterUIMappings();
        GUICardStat.RegisterUIMappings();
        GUICard.RegisterUIMappings();
        GUIArena.RegisterUIMappings();
        GUIClanDonations.RegisterUIMappings();

        GUIPlayerInfo.RegisterUIMappings();
        GUIPlayerInfoManager.RegisterUIMappings();
        GUIClan.RegisterUIMappings();
        GUIClanBattle.RegisterUIMappings();
        GUIToolProcess_KickPlayerFromClan.RegisterUIMappings();
        GUIToolProcess_ForceTrainingArena.RegisterUIMappings();
        GUIClanCustomisation.RegisterUIMappings();
        GUIPlayerStats.RegisterUIMappings();
        GUIPlayerCurrency.RegisterUIMappings();
        GUIPlayerPurchaseData.RegisterUIMappings();

        // GUICrate registers its own category first; the crate types after it register under
        // theirs.
        GUICrate.RegisterUIMappings();
        GUICrateManager.RegisterUIMappings();
        GUIFreeCrate.RegisterUIMappings();
        GUIPromoCrate.RegisterUIMappings();
        GUIPromoCrate2.RegisterUIMappings();
        GUIReinforcementsCrate.RegisterUIMappings();
        GUIPromoE3Crate.RegisterUIMappings();
        GUICrateReward.RegisterUIMappings();
        GUIBundleIAPManager.RegisterUIMappings();

        GUIBattleTaunt.RegisterUIMappings();
        GUIBattleTauntManager.RegisterUIMappings();
        GUITauntMappings.RegisterUIMappings();
        GUIDisplayMappings.RegisterUIMappings();
        GUIReplayControls.RegisterUIMappings();
        GUIReplayViewer.RegisterUIMappings();
        GUIBattleHistoryEntry.RegisterUIMappings();
        GUIBattleHistoryEntryPlayer.RegisterUIMappings();
        GUIBattleHistoryManager.RegisterUIMappings();

        GUIPromoManager.RegisterUIMappings();
        GUITabAttractors.RegisterUIMappings();
        GUISpecialOffersManager.RegisterUIMappings();
    }

    private void CreateScreens()
    {
        GUIHints.Instance = new GUIHints();

        GUIArenaManager.Instance = new GUIArenaManager();
        GUIClanDonations.Instance = new GUIClanDonations();
        GUICardInformationViewer.Instance = new GUICardInformationViewer();
        GUIPlayerDeck.Instance = new GUIPlayerDeck();

        GUIPlayerInfoManager.Instance = new GUIPlayerInfoManager();
        GUIClanBattle.Instance = new GUIClanBattle();
        new AppRatingManager();

        GUICrateManager.Instance = new GUICrateManager();
        GUIFreeCrate.Instance = new GUIFreeCrate();
        GUIPromoCrate.Instance = new GUIPromoCrate();
        GUIPromoCrate2.Instance = new GUIPromoCrate2();
        GUIReinforcementsCrate.Instance = new GUIReinforcementsCrate();
        GUIPromoE3Crate.Instance = new GUIPromoE3Crate();
        GUIBundleIAPManager.Instance = new GUIBundleIAPManager();
        // This must follow the assignment above, since the handler is bound to the GUICrateManager
        // instance that exists at this point.
        Singleton<CrateManager>.Instance.CrateDataChanged += GUICrateManager.Instance.SyncCrates;

        GUIBattleTauntManager.Instance = new GUIBattleTauntManager();
        GUIBattleTauntManager.Instance.BuildTauntEntries();
        GUIBattleHistoryManager.Instance = new GUIBattleHistoryManager();
        GUIReplayViewer.Instance = new GUIReplayViewer();
        // ReplayViewer.Instance must exist before Update and SetUpPlayer call into it.
        ReplayViewer.Instance = new ReplayViewer();

        GUIPromoManager.Instance = new GUIPromoManager();
        GUITabAttractors.Instance = new GUITabAttractors();
    }

    /// <summary>
    /// Once the default player has loaded, the screens and managers that show it are pointed at it.
    /// </summary>
    private void SetUpPlayer(Player player)
    {
        // The flag is set first, so the guard in Update never runs this twice.
        _playerSetUp = true;
        GUIPlayerDeck.Instance.SyncCards();
        GUICrateManager.Instance.SyncCrates();
        GUIPlayerInfoManager.Instance.SetLocalPlayer(player);
        Singleton<PlayerBattleHistory>.Instance.LoadHistory(player.Id);
        ReplayViewer.Instance.Refresh();
    }

    void Update()
    {
        // The caches, player manager and server calls tick before the Ready check, so a player
        // that becomes Ready during these updates is set up in the same frame.
        PlayerCache.Update();
        Singleton<PlayerManager>.Instance.Update();
        ServerAPI_DelayedExecution.Update();
        ServerAPI_Clan.UpdateClans();
        _clanStatusChecker.Update();
        _modificationActions.Update();
        Singleton<ToolManager>.Instance.Update();

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null && player.Ready && !_playerSetUp)
        {
            SetUpPlayer(player);
        }

        // The offers manager gets the ready player's data, or null while there is none; it is
        // reassigned only when the reference differs, e.g. when the default player first becomes
        // ready.
        SpecialOffersPlayerData offers = (player != null && player.Ready) ? player.SpecialOffersData : null;
        if (Singleton<SpecialOffersManager>.Instance.PlayerData != offers)
        {
            Singleton<SpecialOffersManager>.Instance.PlayerData = offers;
        }
        Singleton<SpecialOffersManager>.Instance.Update();

        Singleton<PlayerBattleHistory>.Instance.Update();
        ReplayViewer.Instance.Update();
        BattleRoom room = Singleton<BattleManager>.Instance.CurrentGame;
        // Only a live battle advances its simulation here; a replay room is skipped.
        if (room != null && !room.Replay)
        {
            room.Simulation.OnUpdate(Time.deltaTime);
        }

        // There may be no current state; the state updates last, after every system for this
        // frame.
        if (GameState.Current != null)
        {
            GameState.Current.Update(Time.deltaTime);
        }
    }
}
