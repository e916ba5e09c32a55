/// <summary>
/// A unit that drops its damage as a payload: one drop at each target point, given as an offset
/// from the point where the card is played.
/// </summary>
public class PayloadDefinition
{
    public FixedVector2[] PayloadTargets { get; set; }
}
