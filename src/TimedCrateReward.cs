using System;
using PlayerIOClient;

/// <summary>
/// A crate that comes back on a timer (the free crate, the promo crate): one more crate is ready
/// each time the crate's OpenDuration passes, up to MaxPending waiting; while that many wait the
/// timer stands still, and collecting one starts it again. A new player's first crate is ready at
/// once. The timer runs only while the reward is unlocked, i.e. once the default player has
/// reached the crate's UnlockArena.
/// </summary>
public class TimedCrateReward
{
    public const int MaxPending = 2;

    private string _crateId;
    private int _numberPending = 0;
    /// <summary>
    /// When the next crate is ready; MinValue while the timer has not started.
    /// </summary>
    private DateTime _nextCrateTime = DateTime.MinValue;

    public TimedCrateReward(string crateId)
    {
        _crateId = crateId;
    }

    public void Load(DatabaseObject data)
    {
        _numberPending = data.GetInt("NumberPending", 0);
        _nextCrateTime = data.GetDateTime("NextCrateTime", DateTime.MinValue);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("NumberPending", _numberPending);
        if (_nextCrateTime != DateTime.MinValue)
        {
            data.Set("NextCrateTime", _nextCrateTime);
        }
    }

    private CrateDefinition CrateDefinition
    {
        get { return GameData<GameData_Crates>.Instance.GetCrate(_crateId); }
    }

    public bool IsUnlocked
    {
        get
        {
            CrateDefinition crate = CrateDefinition;
            Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
            return null != crate && null != player && player.PlayerRating.Arena >= crate.UnlockArena;
        }
    }

    public int NumberPending
    {
        get
        {
            Refresh();
            return _numberPending;
        }
    }

    /// <summary>
    /// Seconds until the next crate is ready; 0 while the most crates wait or the timer is not
    /// running.
    /// </summary>
    public long TimeTillAvailable
    {
        get
        {
            Refresh();
            if (_numberPending >= MaxPending || _nextCrateTime == DateTime.MinValue)
            {
                return 0;
            }

            double seconds = (_nextCrateTime - TimeManager.Now).TotalSeconds;
            return (seconds > 0.0) ? (long)Math.Ceiling(seconds) : 0;
        }
    }

    /// <summary>
    /// Opens one waiting crate: its reward, at the default player's arena, goes to the player
    /// (CrateManager.GenerateReward saves it). Does nothing when no crate waits.
    /// </summary>
    public void Collect()
    {
        Refresh();
        if (_numberPending <= 0 || !IsUnlocked)
        {
            return;
        }

        if (_numberPending >= MaxPending)
        {
            // The timer stood still while full; it starts again now.
            _nextCrateTime = TimeManager.Now.AddSeconds(CrateDefinition.OpenDuration);
        }
        _numberPending--;

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        Singleton<CrateManager>.Instance.GenerateReward(CrateDefinition, player.PlayerRating.Arena, false);
    }

    /// <summary>
    /// Adds the crates whose time has come.
    /// </summary>
    private void Refresh()
    {
        CrateDefinition crate = CrateDefinition;
        if (null == crate || crate.OpenDuration <= 0)
        {
            return;
        }

        DateTime now = TimeManager.Now;
        if (!IsUnlocked)
        {
            _nextCrateTime = DateTime.MinValue;
            return;
        }

        if (_nextCrateTime == DateTime.MinValue)
        {
            _nextCrateTime = now;
        }

        while (_numberPending < MaxPending && now >= _nextCrateTime)
        {
            _numberPending++;
            _nextCrateTime = _nextCrateTime.AddSeconds(crate.OpenDuration);
        }
    }
}
