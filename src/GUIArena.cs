/// <summary>
/// One arena as the arenas screen shows it: its name, level and rating, whether the player has
/// reached it, and the cards it unlocks (filled by GUIArenaManager.SyncArenas).
/// </summary>
public class GUIArena : UIMappings
{
    /// <summary>
    /// The UI's int ids are cast straight to these enums in the getters below, so member order
    /// decides what each id shows.
    /// </summary>
    private enum Labels
    {
        Name,
        Level,
        RatingRequired,
    }

    private enum Lists
    {
        Cards,
    }

    private enum States
    {
        Current,
        Unlocked,
    }

    public const string MappingCategory = "Arena";

    private ArenaDefinition _arenaDefinition;
    private GUICard[] _cards;

    public GUIArena()
    {
        AddLabels(typeof(Labels), GetLabel);
        // Lists is registered twice, as values for its count and as objects for its entries, both
        // read from Cards.
        AddValues(typeof(Lists), GetListCount);
        AddObjects(typeof(Lists), GetListEntry);
        AddStates(typeof(States), GetBooleanStateTable<States>(), GetState);
    }

    public static void RegisterUIMappings()
    {
        // The instance registered here holds no arena, so every getter on it gives empty labels, a
        // zero count, null entries and Disabled states.
        GUIArena arena = new GUIArena();
        arena.RegisterMappings(MappingCategory);
    }

    public ArenaDefinition ArenaDefinition
    {
        get { return _arenaDefinition; }
        set { _arenaDefinition = value; }
    }

    public GUICard[] Cards
    {
        get { return _cards; }
        set { _cards = value; }
    }

    public string ArenaName
    {
        // With no definition the name is empty rather than a lookup of a missing id.
        get { return (ArenaDefinition != null) ? GUIString.GetString(ArenaDefinition.NameId) : string.Empty; }
    }

    private string GetLabel(int id)
    {
        string result = string.Empty;
        if (ArenaDefinition != null)
        {
            switch ((Labels)id)
            {
            case Labels.Name:
                result = ArenaName;
                break;
            case Labels.Level:
                result = ArenaDefinition.ArenaLevel.ToString();
                break;
            case Labels.RatingRequired:
                result = GUIString.CommaDelimit(ArenaDefinition.RatingRequired);
                break;
            }
        }
        return result;
    }

    private float GetListCount(int list)
    {
        float count = 0f;
        switch ((Lists)list)
        {
        case Lists.Cards:
            // A null Cards array counts as an empty list.
            count = (Cards != null) ? Cards.Length : 0;
            break;
        }
        return count;
    }

    private UIObjectInterface GetListEntry(int list, int index)
    {
        UIObjectInterface entry = null;
        switch ((Lists)list)
        {
        case Lists.Cards:
            // A negative or out-of-range index gives null instead of throwing.
            if (Cards != null && index >= 0 && index < Cards.Length)
            {
                entry = Cards[index];
            }
            break;
        }
        return entry;
    }

    /// <summary>
    /// Current: the player is in this arena. Unlocked: the player has reached it.
    /// </summary>
    private string GetState(int id)
    {
        bool enabled = false;
        // The default player is read on every call, so the states follow rating changes without
        // resetting this object.
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (ArenaDefinition != null && player != null && player.PlayerRating != null)
        {
            switch ((States)id)
            {
            case States.Current:
                // Example: with the player in arena 3, arena 3 is Current and Unlocked, arena 2
                // only Unlocked, arena 4 neither; a missing definition, player or rating leaves
                // both Disabled.
                enabled = player.PlayerRating.Arena == ArenaDefinition.ArenaLevel;
                break;
            case States.Unlocked:
                enabled = player.PlayerRating.Arena >= ArenaDefinition.ArenaLevel;
                break;
            }
        }
        return enabled ? "Enabled" : "Disabled";
    }
}
