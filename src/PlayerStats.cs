using System;
using PlayerIOClient;

/// <summary>
/// Play statistics. Play time and days played count the default player's sessions: a session
/// starts when the player loads and its time is added up at each save.
/// </summary>
public class PlayerStats
{
    private double _playedSeconds;
    private DateTime _lastPlayed = DateTime.MinValue;
    private DateTime _sessionMark = DateTime.MinValue;
    private bool _inSession;
    private DateTime _creationTime;
    private DateTime _saveTime;
    private int _premiumPurchased;
    private bool _hasSharedReplay;
    private int _totalUniqueDaysPlayed;

    /// <summary>
    /// When the player was created.
    /// </summary>
    public DateTime CreationTime
    {
        get { return _creationTime; }
        set { _creationTime = value; }
    }

    /// <summary>
    /// When the player was last saved, i.e. last active.
    /// </summary>
    public DateTime SaveTime
    {
        get { return _saveTime; }
        set { _saveTime = value; }
    }

    public int PremiumPurchased
    {
        get { return _premiumPurchased; }
        set { _premiumPurchased = value; }
    }

    public bool HasSharedReplay
    {
        get { return _hasSharedReplay; }
        set { _hasSharedReplay = value; }
    }

    public int TotalUniqueDaysPlayed
    {
        get { return _totalUniqueDaysPlayed; }
    }

    /// <summary>
    /// Whole minutes played, including the running session.
    /// </summary>
    public int TotalMinutes
    {
        get
        {
            double seconds = _playedSeconds;
            if (_inSession)
            {
                seconds += Math.Max(0.0, (TimeManager.Now - _sessionMark).TotalSeconds);
            }
            return (int)(seconds / 60.0);
        }
    }

    /// <summary>
    /// Starts counting play time; the first session of a day adds a day played.
    /// </summary>
    public void StartSession(DateTime now)
    {
        _inSession = true;
        _sessionMark = now;
        CountDay(now);
    }

    /// <summary>
    /// Adds the session time since the last mark (called as the player saves).
    /// </summary>
    public void UpdateSession(DateTime now)
    {
        if (_inSession)
        {
            _playedSeconds += Math.Max(0.0, (now - _sessionMark).TotalSeconds);
            _sessionMark = now;
            CountDay(now);
        }
    }

    private void CountDay(DateTime now)
    {
        if (_lastPlayed.Date != now.Date)
        {
            _totalUniqueDaysPlayed++;
        }
        _lastPlayed = now;
    }

    public void Load(DatabaseObject data)
    {
        CreationTime = data.GetDateTime("CreationTime", DateTime.MinValue);
        SaveTime = data.GetDateTime("SaveTime", DateTime.MinValue);
        PremiumPurchased = data.GetInt("PremiumPurchased", 0);
        HasSharedReplay = data.GetBool("HasSharedReplay", false);
        _totalUniqueDaysPlayed = data.GetInt("TotalUniqueDaysPlayed", 0);
        _playedSeconds = data.GetDouble("PlayedSeconds", 0.0);
        _lastPlayed = data.GetDateTime("LastPlayed", DateTime.MinValue);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("CreationTime", CreationTime);
        data.Set("SaveTime", SaveTime);
        data.Set("PremiumPurchased", PremiumPurchased);
        data.Set("HasSharedReplay", HasSharedReplay);
        data.Set("TotalUniqueDaysPlayed", TotalUniqueDaysPlayed);
        data.Set("PlayedSeconds", _playedSeconds);
        data.Set("LastPlayed", _lastPlayed);
    }
}
