/// <summary>
/// The two values of a boolean UI state.
/// </summary>
public static class GUIMapping
{
    public const string Enabled = "Enabled";
    public const string Disabled = "Disabled";
}
