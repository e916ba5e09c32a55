using System;

/// <summary>
/// Owns the default player: the local user's own player. LoadDefaultPlayer logs the user in
/// (their id is kept in DrPlayerPrefs, so the same user comes back) and loads their player,
/// creating it on the server the first time. Update advances its loading and saving and starts
/// analytics once it is ready.
/// </summary>
public class PlayerManager : Singleton<PlayerManager>
{
    private const string UserIdKey = "UserId";

    private Player _defaultPlayer;

    public Player DefaultPlayer
    {
        get { return _defaultPlayer; }
    }

    public Player LoadDefaultPlayer()
    {
        string userId = DrPlayerPrefs.GetString(UserIdKey, string.Empty);
        if (string.IsNullOrEmpty(userId))
        {
            userId = Guid.NewGuid().ToString("N");
            DrPlayerPrefs.SetString(UserIdKey, userId);
        }

        ServerAPI_Connection.Connect(userId);

        // Default before loading, so the parts that look for the default player while loading
        // find this one.
        Player player = new Player();
        player.Id = userId;
        _defaultPlayer = player;
        PlayerCache.AddPlayer(player);

        player.LoadOrCreate();
        StartAnalyticsWhenReady();
        return player;
    }

    public void Update()
    {
        if (_defaultPlayer != null)
        {
            if (_defaultPlayer.State != Player.DataState.Loaded)
            {
                _defaultPlayer.UpdateState();
            }
            StartAnalyticsWhenReady();
        }
    }

    public override void Shutdown()
    {
        _defaultPlayer = null;
        base.Shutdown();
    }

    private void StartAnalyticsWhenReady()
    {
        if (_defaultPlayer.Ready && DeltaDNALogin.Instance != null && !DeltaDNALogin.HasBeenInitialized())
        {
            DeltaDNALogin.Instance.DelayedInit();
        }
    }
}
