using System.Collections.Generic;

/// <summary>
/// UI helpers: which named UI panels are shown, and clamping of animation positions.
/// </summary>
public static class GUIHelper
{
    // Panels never set are hidden.
    private static Dictionary<string, bool> _visibleUI = new Dictionary<string, bool>();

    public static void SetUIVisible(string name, bool visible)
    {
        _visibleUI[name] = visible;
    }

    public static bool IsUIVisible(string name)
    {
        bool visible;
        return _visibleUI.TryGetValue(name, out visible) && visible;
    }

    /// <summary>
    /// Keeps an animation position within 0 (start) and 1 (end).
    /// </summary>
    public static float ClampNormalisedAnimation(float value)
    {
        if (value < 0.0f)
        {
            return 0.0f;
        }
        if (value > 1.0f)
        {
            return 1.0f;
        }
        return value;
    }
}
