/// <summary>
/// A unit that produces command points for its owner while it stands.
/// </summary>
public class CommandPointGeneratorDefinition
{
    public FixedFloat CommandPointsPerSecond { get; set; }
}
