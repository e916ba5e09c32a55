using UnityEngine;

/// <summary>
/// Tells whether the player drives the menus with a controller, so that screens move the
/// selection for them. Consoles always use a controller; elsewhere the arrow keys, which move the
/// selection as a stick does, switch to controller use from then on.
/// </summary>
public class DrInputModule : MonoBehaviour
{
    private static DrInputModule _instance;

    private bool _usingController;

    public static DrInputModule Instance
    {
        get { return _instance; }
    }

    public bool UsingController
    {
        get { return _usingController; }
    }

    private void Awake()
    {
        _instance = this;
        _usingController = DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.PS4) || DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.XBOXONE);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            _usingController = true;
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
