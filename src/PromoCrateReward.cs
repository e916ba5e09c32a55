using PlayerIOClient;

/// <summary>
/// A one-off gift crate: available until the player collects it, once.
/// </summary>
public class PromoCrateReward
{
    private string _crateId;
    private bool _collected = false;

    public PromoCrateReward(string crateId)
    {
        _crateId = crateId;
    }

    public void Load(DatabaseObject data)
    {
        _collected = data.GetBool("Collected", false);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("Collected", _collected);
    }

    /// <summary>
    /// True while the crate is in the crates table and not yet collected.
    /// </summary>
    public bool IsAvilable
    {
        get { return !_collected && null != GameData<GameData_Crates>.Instance.GetCrate(_crateId); }
    }

    /// <summary>
    /// Opens the crate at the default player's arena; does nothing once collected.
    /// </summary>
    public void Collect()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (!IsAvilable || null == player)
        {
            return;
        }

        _collected = true;
        Singleton<CrateManager>.Instance.GenerateReward(GameData<GameData_Crates>.Instance.GetCrate(_crateId), player.PlayerRating.Arena, false);
    }
}
