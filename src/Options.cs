using UnityEngine;

/// <summary>
/// The game's settings as the options screen shows them.
/// </summary>
public static class Options
{
    /// <summary>
    /// The name of the current graphics quality level, empty when the level has no name.
    /// </summary>
    public static string GraphicsQualityName
    {
        get
        {
            string[] names = QualitySettings.names;
            int level = QualitySettings.GetQualityLevel();
            return (names != null && level >= 0 && level < names.Length) ? names[level] : string.Empty;
        }
    }
}
