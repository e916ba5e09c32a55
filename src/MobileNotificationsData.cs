using PlayerIOClient;

/// <summary>
/// The player's answer to the popup that offers crate notifications: asked once, then remembered.
/// </summary>
public class MobileNotificationsData
{
    /// <summary>
    /// True once the popup has been answered.
    /// </summary>
    public bool RemindNotificationAppeared { get; private set; }

    public bool CrateNotificationsAccepted { get; private set; }

    /// <summary>
    /// Records the answer and saves the default player.
    /// </summary>
    public void AcceptCrateNotificationPopup(bool accept)
    {
        RemindNotificationAppeared = true;
        CrateNotificationsAccepted = accept;

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null)
        {
            player.RequestSave();
        }
    }

    public void Load(DatabaseObject data)
    {
        RemindNotificationAppeared = data.GetBool("RemindNotificationAppeared", false);
        CrateNotificationsAccepted = data.GetBool("CrateNotificationsAccepted", false);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("RemindNotificationAppeared", RemindNotificationAppeared);
        data.Set("CrateNotificationsAccepted", CrateNotificationsAccepted);
    }
}
