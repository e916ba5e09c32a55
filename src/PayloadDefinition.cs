/// <summary>
/// A unit that drops its damage as a payload: one drop at each target point, given as an offset
/// from the point where the card is played.
/// </summary>
public class PayloadDefinition
{
    private FixedVector2[] _payloadTargets;

    public FixedVector2[] PayloadTargets
    {
        get { return _payloadTargets; }
        set { _payloadTargets = value; }
    }
}
