/// <summary>
/// How a card's unit enters the battle: how many units one play deploys and how long deploying
/// takes. A DeployCount of 0 means the card deploys nothing itself and only spawns its
/// SpawnerDefinition's units.
/// </summary>
public class DeployDefinition
{
    public int DeployCount { get; set; }

    public FixedFloat DeployTime { get; set; }

    /// <summary>
    /// Whether the deployed unit may be taken over by the other side.
    /// </summary>
    public bool CanSwitchSide { get; set; }
}
