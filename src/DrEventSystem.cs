using UnityEngine.EventSystems;

/// <summary>
/// The game's event system: the scene's EventSystem, reachable as DrEventSystem.Instance once it
/// has woken up.
/// </summary>
public class DrEventSystem : EventSystem
{
    public static DrEventSystem Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
