using PlayerIOClient;

/// <summary>
/// The player's answer to the popup that offers crate notifications: asked once, then remembered.
/// </summary>
public class MobileNotificationsData
{
    private bool _remindNotificationAppeared;
    private bool _crateNotificationsAccepted;

    /// <summary>
    /// True once the popup has been answered.
    /// </summary>
    public bool RemindNotificationAppeared
    {
        get { return _remindNotificationAppeared; }
    }

    public bool CrateNotificationsAccepted
    {
        get { return _crateNotificationsAccepted; }
    }

    /// <summary>
    /// Records the answer and saves the default player.
    /// </summary>
    public void AcceptCrateNotificationPopup(bool accept)
    {
        _remindNotificationAppeared = true;
        _crateNotificationsAccepted = accept;

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null)
        {
            player.RequestSave();
        }
    }

    public void Load(DatabaseObject data)
    {
        _remindNotificationAppeared = data.GetBool("RemindNotificationAppeared", false);
        _crateNotificationsAccepted = data.GetBool("CrateNotificationsAccepted", false);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("RemindNotificationAppeared", RemindNotificationAppeared);
        data.Set("CrateNotificationsAccepted", CrateNotificationsAccepted);
    }
}
