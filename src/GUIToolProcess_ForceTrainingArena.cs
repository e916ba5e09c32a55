/// <summary>
/// Backs a tool screen that forces a training-arena setting on the currently viewed player, holding
/// a pending on/off flag and a 1-based arena number until Execute sends both to the tool manager.
/// The constructor hooks the state, label, function and list callbacks into the mapping base, and
/// RegisterUIMappings publishes them under MappingCategory. Toggle, untoggle and label writes only
/// change the pending fields. Until one of those sets _updatedButton, the shown state and the sent
/// flag come from the viewed player's stored rating instead.
/// </summary>
public class GUIToolProcess_ForceTrainingArena : UIMappings  
{
    #region Enums
    private enum States
    {
        ForceArena,
    }

    private enum Labels
    {
        ForceArena,
        Arena,
    }

    private enum Functions
    {
        Execute,
        ToggleForceArena,
        UntoggleForceArena,
    }

    private enum Lists
    {
        Arenas,
    }
    #endregion

    #region Variables
    public const string MappingCategory = "ToolProcess_ForceTrainingArena";

    /// <summary>
    /// Pending flag to send, read only once _updatedButton is set.
    /// </summary>
    private bool _forceArena;
    /// <summary>
    /// Set by either toggle function or a ForceArena label write; it is never cleared, so the
    /// player's own flag stops being used for the rest of this object's life.
    /// </summary>
    private bool _updatedButton;
    /// <summary>
    /// Arena number counted from 1, kept within 1 to NumArenas by Validate.
    /// </summary>
    private int _arena;
    #endregion

    public GUIToolProcess_ForceTrainingArena()
    {
        // One row of choices for the single ForceArena state; GetState returns one of these two
        // strings.
        AddStates(typeof(States), new string[][]
        {
            new string[] { "True", "False", },
        }, GetState);
        AddLabels(typeof(Labels), GetLabel, SetLabel);
        AddFunctions(typeof(Functions), ExecuteFunction);
        AddValues(typeof(Lists), GetListCount, null);
        AddObjects(typeof(Lists), GetListEntry);
    }

    public static void RegisterUIMappings()
    {
        GUIToolProcess_ForceTrainingArena mappings = new GUIToolProcess_ForceTrainingArena();
        mappings.RegisterMappings(MappingCategory);
        mappings = null;
    }

    #region Get/Set Methods
    public string GetState(int id)
    {
        string stateName = string.Empty;

        States stateType = (States)id;
        switch (stateType)
        {
            case States.ForceArena:
                // Example: the player's rating flag is true and nothing is toggled, so this shows
                // "True"; after UntoggleForceArena it shows "False" whatever the rating says.
                if (!_updatedButton && GUIPlayerInfoManager.Instance.ViewedPlayer.PlayerObject.PlayerRating.ForceTrainingArena 
                    || _updatedButton && _forceArena)
                {
                    stateName = "True";
                }
                else
                {
                    stateName = "False";
                }
                break;
        }

        return stateName;
    }

    private void ExecuteFunction(int id)
    {
        Functions functionType = (Functions)id;
        switch (functionType)
        {
            case Functions.Execute:
                {
                    string playerId = GUIPlayerInfoManager.Instance.ViewedPlayer.PlayerObject.Id;
                    // The arena is clamped again here because the arena count may have changed
                    // since the label was last set.
                    Validate();
                    // Nothing toggled: send the flag the button shows, the viewed player's own.
                    if (!_updatedButton)
                    {
                        _forceArena = GUIPlayerInfoManager.Instance.ViewedPlayer.PlayerObject.PlayerRating.ForceTrainingArena;
                    }
                    // The arena is passed as the clamped 1-based number, not as a list index.
                    Singleton<ToolManager>.Instance.ForceTrainingArena(playerId, _forceArena, _arena);
                    break;
                }

            case Functions.ToggleForceArena:
                {
                    _forceArena = true;
                    _updatedButton = true;
                    break;
                }

            case Functions.UntoggleForceArena:
                {
                    _forceArena = false;
                    _updatedButton = true;
                    break;
                }
        }
    }

    private string GetLabel(int id)
    {
        string value = string.Empty;

        Labels label = (Labels)id;
        switch (label)
        {
            case Labels.ForceArena:
                value = _forceArena.ToString();
                break;

            case Labels.Arena:
                value = _arena.ToString();
                break;
        }

        return value;
    }

    private void SetLabel(int id, string newValue)
    {
        Labels label = (Labels)id;
        switch (label)
        {
            case Labels.ForceArena:
                // TryParse writes false into the field on failure, and the explicit reset keeps
                // that result for unparsable text.
                if (!bool.TryParse(newValue, out _forceArena))
                {
                    _forceArena = false;
                }
                // Any write, even an unparsable one, makes the pending flag win over the player's
                // stored value.
                _updatedButton = true;
                break;

            case Labels.Arena:
                if (!int.TryParse(newValue, out _arena))
                {
                    // Text that is not a number falls back to the first arena.
                    _arena = 1;
                }

                // Example with 5 arenas: "0" becomes 1, "9" becomes 5. With no arenas, an arena of
                // 1 becomes 0.
                Validate();
                break;
        }
    }

    private float GetListCount(int list)
    {
        float count = 0;

        Lists listType = (Lists)list;
        switch (listType)
        {
            case Lists.Arenas:
                {
                    // The arena count is returned as a float, as the value callback requires.
                    count = GameData<GameData_Arena>.Instance.NumArenas;
                    break;
                }
        }

        return count;
    }

    private UIObjectInterface GetListEntry(int list, int index)
    {
        UIObjectInterface objectInterface = null;

        Lists listType = (Lists)list;
        switch (listType)
        {
            case Lists.Arenas:
                {
                    // Indexes here are 0-based, unlike _arena, and an out-of-range index yields
                    // null.
                    if (index >= 0 && index < GameData<GameData_Arena>.Instance.NumArenas)
                    {
                        GUIArena arena = new GUIArena();
                        arena.ArenaDefinition = GameData<GameData_Arena>.Instance.GetArenaByIndex(index);
                        objectInterface = arena;
                    }
                    break;
                }
        }

        return objectInterface;
    }
    #endregion

    private void Validate()
    {
        // The lower bound is checked first, so an empty arena list leaves 0 rather than 1.
        if (_arena < 1)
        {
            _arena = 1;
        }
        else if (_arena > GameData<GameData_Arena>.Instance.NumArenas)
        {
            _arena = GameData<GameData_Arena>.Instance.NumArenas;
        }
    }
}
