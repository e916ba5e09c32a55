/// <summary>
/// A unit that produces command points for its owner while it stands.
/// </summary>
public class CommandPointGeneratorDefinition
{
    private FixedFloat _commandPointsPerSecond;

    public FixedFloat CommandPointsPerSecond
    {
        get { return _commandPointsPerSecond; }
        set { _commandPointsPerSecond = value; }
    }
}
