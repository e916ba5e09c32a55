using UnityEngine.EventSystems;

/// <summary>
/// The game's event system: the scene's EventSystem, reachable as DrEventSystem.Instance once it
/// has woken up.
/// </summary>
public class DrEventSystem : EventSystem
{
    private static DrEventSystem _instance;

    public static DrEventSystem Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
