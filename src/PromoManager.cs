using System;

/// <summary>
/// The instant crate unlock promotion runs for the length of a promotional season. It is
/// announced (pending) for a few days before the next season starts, and unlocked while a season
/// is active; times are whole seconds of server time.
/// </summary>
public class PromoManager : Singleton<PromoManager>
{
    private static readonly TimeSpan _sAnnouncementPeriod = TimeSpan.FromDays(3);

    /// <summary>
    /// True while the current promotional season is active.
    /// </summary>
    public bool InstantCrateUnlock
    {
        get
        {
            GameData_PromotionalSeasons.PromotionalSeason current = GameData<GameData_PromotionalSeasons>.Instance.CurrentSeason;
            return current != null && current.IsActive();
        }
    }

    /// <summary>
    /// True outside a season once the next season starts within the announcement period.
    /// </summary>
    public bool InstantCrateUnlockPending
    {
        get
        {
            GameData_PromotionalSeasons.PromotionalSeason next = GameData<GameData_PromotionalSeasons>.Instance.NextSeason;
            return !InstantCrateUnlock && next != null && next.StartTime > TimeManager.Now && next.StartTime - TimeManager.Now <= _sAnnouncementPeriod;
        }
    }

    /// <summary>
    /// Seconds until the next season starts; 0 when none is due.
    /// </summary>
    public long TimeTillInstantCrateStart
    {
        get
        {
            GameData_PromotionalSeasons.PromotionalSeason next = GameData<GameData_PromotionalSeasons>.Instance.NextSeason;
            return next == null ? 0 : SecondsUntil(next.StartTime);
        }
    }

    /// <summary>
    /// Seconds until the active season ends; 0 outside a season.
    /// </summary>
    public long TimeTillInstantCrateFinish
    {
        get
        {
            GameData_PromotionalSeasons.PromotionalSeason current = GameData<GameData_PromotionalSeasons>.Instance.CurrentSeason;
            return current == null ? 0 : SecondsUntil(current.EndTime);
        }
    }

    private static long SecondsUntil(DateTime time)
    {
        return Math.Max(0L, (long)(time - TimeManager.Now).TotalSeconds);
    }
}
