/// <summary>
/// Tools: keeps a player in a chosen arena for training (or lets them go again).
/// </summary>
public class ToolProcess_ForceTrainingArena : ToolProcess_PlayerModification
{
    private readonly bool _forceArena;
    private readonly int _arena;

    public ToolProcess_ForceTrainingArena(string playerId, bool forceArena, int arena) : base(playerId)
    {
        _forceArena = forceArena;
        _arena = arena;
    }

    public override string GetUIDescription()
    {
        return "Force training arena";
    }

    /// <summary>
    /// Arena numbers count from 1; the arena is only changed when forcing.
    /// </summary>
    protected override void ModifyPlayer(Player player)
    {
        player.PlayerRating.ForceTrainingArena = _forceArena;
        if (_forceArena && _arena >= 1)
        {
            player.PlayerRating.Arena = _arena;
        }
    }
}
