using UnityEngine;

/// <summary>
/// Tells whether the player drives the menus with a controller, so that screens move the
/// selection for them. Consoles always use a controller; elsewhere the arrow keys, which move the
/// selection as a stick does, switch to controller use from then on.
/// </summary>
public class DrInputModule : MonoBehaviour
{
    public static DrInputModule Instance { get; private set; }

    public bool UsingController { get; private set; }

    private void Awake()
    {
        Instance = this;
        UsingController = DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.PS4) || DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.XBOXONE);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            UsingController = true;
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
