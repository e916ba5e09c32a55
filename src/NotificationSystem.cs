using System;
using System.Collections.Generic;

/// <summary>
/// The device reminders of the crates: when registered, one reminder for each crate that is
/// opening, at the time it will be open, and one for the next free crate. Registering again
/// replaces the earlier reminders. The device's notification service is not modelled; the
/// reminders are kept in ScheduledTimes.
/// </summary>
public class NotificationSystem : Singleton<NotificationSystem>
{
    private List<DateTime> _scheduledTimes = new List<DateTime>();

    public IList<DateTime> ScheduledTimes
    {
        get { return _scheduledTimes.AsReadOnly(); }
    }

    public void RegisterAllNotificationsForPlatform()
    {
        _scheduledTimes.Clear();

        PlayerData playerData = Singleton<CrateManager>.Instance.PlayerData;
        if (null == playerData)
        {
            return;
        }

        DateTime now = TimeManager.Now;
        for (int i = 0; i < PlayerData.NumCrates; i++)
        {
            PendingCrate crate = playerData.CrateSlots[i];
            if (null != crate && crate.Opening && crate.TimeTillOpen > 0)
            {
                _scheduledTimes.Add(now.AddSeconds(crate.TimeTillOpen));
            }
        }

        long freeCrateTime = playerData.FreeReward.TimeTillAvailable;
        if (freeCrateTime > 0)
        {
            _scheduledTimes.Add(now.AddSeconds(freeCrateTime));
        }
    }
}
