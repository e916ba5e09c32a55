/// <summary>
/// Special arena numbers for ArenaUnlockDefinition.Arena.
/// </summary>
public static class ArenaType
{
    /// <summary>
    /// The card unlocks in no arena and cannot be collected.
    /// </summary>
    public const int Undefined = -1;
}
