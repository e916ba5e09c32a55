using DeltaDNA;
using DeltaDNASystem;

/// <summary>
/// Logs in to analytics. Login (at the game's start) creates the instance and sets the client
/// version, so call it before the first event; DelayedInit starts
/// the SDK for the default player's id once that player is ready (it is tried again on every
/// event cached before then and when the player becomes ready), then replays the cached events
/// and, on the first run, sends the new player event.
/// </summary>
public class DeltaDNALogin
{
    private const string FirstRunKey = "DDSDK_FIRST_RUN";

    private static DeltaDNALogin _instance;
    private static bool _initialized;

    /// <summary>
    /// Null until Login.
    /// </summary>
    public static DeltaDNALogin Instance
    {
        get { return _instance; }
    }

    public static bool HasBeenInitialized()
    {
        return _initialized;
    }

    public static DeltaDNALogin Login()
    {
        if (_instance == null)
        {
            _instance = new DeltaDNALogin();
            DDNA.Instance.ClientVersion = typeof(DeltaDNALogin).Assembly.GetName().Version.ToString();
        }
        _instance.DelayedInit();
        return _instance;
    }

    /// <summary>
    /// Stops the SDK and forgets the login; events are cached again until the next Login.
    /// </summary>
    public static void Shutdown()
    {
        DDNA.Instance.StopSDK();
        _initialized = false;
        _instance = null;
    }

    public void DelayedInit()
    {
        if (_initialized)
        {
            return;
        }

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player == null || !player.Ready)
        {
            return;
        }

        DDNA.Instance.StartSDK(player.Id);
        _initialized = true;

        EventCache.TriggerCachedEvents();

        if (DrPlayerPrefs.GetInt(FirstRunKey, 1) == 1)
        {
            DefaultEvent.SendNewPlayerEvent();
        }
    }
}
