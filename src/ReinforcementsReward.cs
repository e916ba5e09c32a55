using PlayerIOClient;

/// <summary>
/// The reinforcements crate is earned with stars: CollectedCount stars towards the next crate
/// (out of RequiredStars), LastBattleResult the stars the last battle added, and NumberPending the
/// crates earned and not yet opened. The values are kept with the player.
/// </summary>
public class ReinforcementsReward
{
    private const int _requiredStars = 10;

    private string _crateId;
    private int _collectedCount;
    private int _lastBattleResult;
    private int _numberPending;

    public ReinforcementsReward(string crateId)
    {
        _crateId = crateId;
    }

    public static int RequiredStars
    {
        get { return _requiredStars; }
    }

    public int CollectedCount
    {
        get { return _collectedCount; }
    }

    public int LastBattleResult
    {
        get { return _lastBattleResult; }
        set { _lastBattleResult = value; }
    }

    public int NumberPending
    {
        get { return _numberPending; }
    }

    public void Load(DatabaseObject data)
    {
        _collectedCount = data.GetInt("CollectedCount", 0);
        LastBattleResult = data.GetInt("LastBattleResult", 0);
        _numberPending = data.GetInt("NumberPending", 0);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("CollectedCount", CollectedCount);
        data.Set("LastBattleResult", LastBattleResult);
        data.Set("NumberPending", NumberPending);
    }

    /// <summary>
    /// Opens one earned crate at the default player's arena; does nothing when none is pending.
    /// </summary>
    public void Collect()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        CrateDefinition crate = GameData<GameData_Crates>.Instance.GetCrate(_crateId);
        if (NumberPending <= 0 || null == player || null == crate)
        {
            return;
        }

        _numberPending--;
        Singleton<CrateManager>.Instance.GenerateReward(crate, player.PlayerRating.Arena, false);
    }
}
