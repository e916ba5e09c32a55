using UnityEngine;

/// <summary>
/// A scene component that shows one UI state; the UI sets State to one of the state mapping's
/// values, e.g. GUIMapping.Enabled. Empty until a state is set.
/// </summary>
public class GUIState : MonoBehaviour
{
    private string _state = string.Empty;

    public static string EnabledState
    {
        get { return GUIMapping.Enabled; }
    }

    public string State
    {
        get { return _state; }
        set { _state = value; }
    }
}
