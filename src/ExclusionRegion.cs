/// <summary>
/// A region units keep out of; its scales shrink while a path through it is blocked and grow back
/// to one when it is free (see BlockedPathFixer).
/// </summary>
public class ExclusionRegion
{
    public FixedFloat XScale = FixedFloat.One;
    public FixedFloat YScale = FixedFloat.One;
}
