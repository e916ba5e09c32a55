/*
 * Exposes the game's arenas to the UI mapping system as two lists, a promotion state and two
 * callable functions. The constructor hands the base class callbacks for list counts, list
 * entries, the ArenaPromote state and the functions, and RegisterUIMappings registers a temporary
 * instance under the "ArenaManager" category. SyncArenas must run before the Arenas list or
 * GetArena return anything: it fills _arenas from the arena game data and copies the available
 * arenas into _availableArenas. The current-arena entry, the promotion state and both functions
 * read the default player's rating through PlayerManager.
 */
using System.Collections.Generic;

/// <summary>
/// Arena manager.
/// Widget animations are based on ArenaManager.states.
/// </summary>
public class GUIArenaManager : UIMappings
{
    public const string MappingCategory = "ArenaManager";

    /// <summary>
    /// The particular instance of this singleton class.
    /// </summary>
    public static GUIArenaManager Instance;

    /// <summary>
    /// Arena promotion checker.
    /// </summary>
    private ArenaPromotionChecker _arenaPromotionChecker;
    /// <summary>
    /// One entry per arena definition, by definition index; SyncArenas reuses and updates existing
    /// entries and only adds new ones, so the list never shrinks.
    /// </summary>
    private List<GUIArena> _arenas = new List<GUIArena>();
    /// <summary>
    /// The subset of _arenas whose definition is marked Available, kept in definition index order
    /// and rebuilt on every SyncArenas call.
    /// </summary>
    private List<GUIArena> _availableArenas = new List<GUIArena>();

    /// <summary>
    /// The list IDs.
    /// </summary>
    private enum Lists
    {
        Arenas,
        CurrentArena,
    }

    /// <summary>
    /// The possible updating states for this object.
    /// </summary>
    public enum UpdateStates
    {
        ArenaPromote,
    }

    private enum Functions
    {
        Promote,
        ScrollToCurrentArena,
    }

    public GUIArenaManager()
    {
        // Add value mappings...
        AddValues(typeof(Lists), GetListCount, null);

        // Add object mappings...
        AddObjects(typeof(Lists), GetListEntry);

        // Add state mappings...
        AddStates(typeof(UpdateStates), GetBooleanStateTable<UpdateStates>(), GetUpdateState);

        AddFunctions(typeof(Functions), ExecuteFunction);

        // The field has no initializer, so each instance creates its own checker here.
        if (_arenaPromotionChecker == null)
        {
            _arenaPromotionChecker = new ArenaPromotionChecker();
        }
    }

    public static void RegisterUIMappings()
    {
        GUIArenaManager instance = new GUIArenaManager();
        instance.RegisterMappings( MappingCategory );
        instance = null;
    }

    private float GetListCount( int list )
    {
        float count = 0;

        switch ( (Lists)list )
        {
            case Lists.Arenas:
                count = _availableArenas.Count;
                break;
            case Lists.CurrentArena:
                // Always reports one entry, even when GetListEntry returns null for this list.
                count = 1;
                break;
        }

        return count;
    }

    private UIObjectInterface GetListEntry( int list, int index )
    {
        UIObjectInterface uiObject = null;

        switch ( (Lists)list )
        {
            case Lists.Arenas:
                if ( index >= 0 && index < _availableArenas.Count )
                {
                    return _availableArenas[index];
                }
                break;
            case Lists.CurrentArena:

                // The player's arena number is 1-based, so arena 3 maps to _arenas[2]; numbers
                // below 1 or past the synced arenas leave the entry null.
                if ( ( PlayerManager.Instance.DefaultPlayer != null ) &&
                    ( PlayerManager.Instance.DefaultPlayer.PlayerRating != null ) &&
                    ( PlayerManager.Instance.DefaultPlayer.PlayerRating.Arena >= 1 ) &&
                    ( PlayerManager.Instance.DefaultPlayer.PlayerRating.Arena <= _arenas.Count ) )
                {
                    uiObject = _arenas[PlayerManager.Instance.DefaultPlayer.PlayerRating.Arena - 1];
                }

                break;
        }

        return uiObject;
    }

    /// <summary>
    /// Static, so it reads only global managers; ids other than ArenaPromote return an empty
    /// string.
    /// </summary>
    private static string GetUpdateState( int state )
    {
        string result = string.Empty;

        switch ( (UpdateStates)state )
        {
            case UpdateStates.ArenaPromote:
                if ( ( PlayerManager.Instance != null ) && ( PlayerManager.Instance.DefaultPlayer != null ) 
                    && TutorialManager.Instance.TutorialComplete
                    && ( PlayerManager.Instance.DefaultPlayer.PlayerRating != null ) && PlayerManager.Instance.DefaultPlayer.PlayerRating.PendingArenaPromotion )
                {
                    result = "Enabled";
                }
                else
                {
                    result = "Disabled";
                }
                break;
        }

        return result;
    }

    private void ExecuteFunction( int id )
    {
        switch ( (Functions)id )
        {
            case Functions.Promote:
                // Clearing the flag first makes the ArenaPromote state report "Disabled" on its
                // next query.
                PlayerManager.Instance.DefaultPlayer.PlayerRating.PendingArenaPromotion = false;
                if ( _arenaPromotionChecker != null )
                {
                    _arenaPromotionChecker.DisplayPopup();

                    // App rating becomes available only when a promotion is handled in arena 3 or
                    // higher.
                    if ( PlayerManager.Instance.DefaultPlayer.PlayerRating.Arena >= 3 )
                    {
                        PlayerManager.Instance.DefaultPlayer.PlayerInfo.AppRatingAvailable = true;
                    }
                }
                break;
            case Functions.ScrollToCurrentArena:
                DeltaDNASystem.TheaterInfoEvent.Send();
                
                // For example, a player in arena 2 yields "Arena_2/ArenaImage", so the scene must
                // name its arena objects this way for the lookup to succeed.
                string arenaName = "Arena_" + PlayerManager.Instance.DefaultPlayer.PlayerRating.Arena + "/ArenaImage";

                UnityEngine.GameObject controllerGameObject = UnityEngine.GameObject.Find( arenaName );
                if ( controllerGameObject != null )
                {
                    GUIControllerNode controllerNode = controllerGameObject.GetComponent<GUIControllerNode>();
                    if ( controllerNode != null )
                    {
                        // Selection moves only for controller input; the visibility movement below
                        // runs either way.
                        if ( DrInputModule.Instance.UsingController )
                        {
                            DrEventSystem.Instance.SetSelectedGameObject( controllerNode.gameObject );
                        }
                        controllerNode.SetupVisabilityMovement( true );
                        controllerNode.UpdateVisabilityMovement( 100.0f );
                    }
                }
                break;
        }
    }

    public void SyncArenas()
    {
        _availableArenas.Clear();

        for ( int m = 0; m < GameData<GameData_Arena>.Instance.NumArenas; m++ )
        {
            ArenaDefinition definition = GameData<GameData_Arena>.Instance.GetArenaByIndex( m );

            // Entries are created only the first time an index is reached.
            if ( _arenas.Count <= m )
            {
                _arenas.Add( new GUIArena() );
            }

            _arenas[m].ArenaDefinition = definition;
            // Card lookup takes the 1-based arena number, so index 0 asks for arena 1's cards.
            _arenas[m].Cards = GUIPlayerDeck.Instance.GetCardsForArena( m + 1 );
            System.Array.Sort( _arenas[m].Cards, GUICardFilter.CompareDeckOrder );

            if ( definition.Available )
            {
                _availableArenas.Add( _arenas[m] );
            }
        }
    }

    /// <summary>
    /// Returns the first available arena, in definition order, whose level is at least arenaLevel.
    /// For example, with available levels 1, 2 and 4, a request for level 3 returns the level 4
    /// arena; it returns null when none qualifies or before SyncArenas has run.
    /// </summary>
    public GUIArena GetArena( int arenaLevel )
    {
        GUIArena result = null;

        for ( int i = 0; i < _availableArenas.Count; i++ )
        {
            if ( _availableArenas[i].ArenaDefinition.ArenaLevel >= arenaLevel )
            {
                result = _availableArenas[i];
                break;
            }
        }

        return result;
    }
}
