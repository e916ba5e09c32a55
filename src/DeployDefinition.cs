/// <summary>
/// How a card's unit enters the battle: how many units one play deploys and how long deploying
/// takes. A DeployCount of 0 means the card deploys nothing itself and only spawns its
/// SpawnerDefinition's units.
/// </summary>
public class DeployDefinition
{
    private int _deployCount;
    private FixedFloat _deployTime;
    private bool _canSwitchSide;

    public int DeployCount
    {
        get { return _deployCount; }
        set { _deployCount = value; }
    }

    public FixedFloat DeployTime
    {
        get { return _deployTime; }
        set { _deployTime = value; }
    }

    /// <summary>
    /// Whether the deployed unit may be taken over by the other side.
    /// </summary>
    public bool CanSwitchSide
    {
        get { return _canSwitchSide; }
        set { _canSwitchSide = value; }
    }
}
