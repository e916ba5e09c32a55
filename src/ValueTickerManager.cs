using System;
using System.Collections.Generic;

/// <summary>
/// Counts shown values up (or down) to their new amount over a short time, one ticker per reward
/// type, on game time. A ticker exists until it reaches its target.
/// </summary>
public class ValueTickerManager : Singleton<ValueTickerManager>
{
    private class Ticker
    {
        public float From;
        public float To;
        public DateTime Start;
        public float Seconds;
    }

    private Dictionary<RewardAnimationManager.RewardType, Ticker> _tickers = new Dictionary<RewardAnimationManager.RewardType, Ticker>();
    private bool _levelUpTrigger;

    /// <summary>
    /// Set while an XP ticker runs across a level up.
    /// </summary>
    public bool LevelUpTrigger
    {
        get { return _levelUpTrigger; }
        set { _levelUpTrigger = value; }
    }

    public bool TickerExists(RewardAnimationManager.RewardType type)
    {
        Ticker ticker;
        if (!_tickers.TryGetValue(type, out ticker))
        {
            return false;
        }
        if (Progress(ticker) >= 1.0f)
        {
            _tickers.Remove(type);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The value the ticker shows now; 0 when there is no ticker.
    /// </summary>
    public float GetTickerValue(RewardAnimationManager.RewardType type)
    {
        Ticker ticker;
        if (!_tickers.TryGetValue(type, out ticker))
        {
            return 0.0f;
        }
        return ticker.From + (ticker.To - ticker.From) * Progress(ticker);
    }

    /// <summary>
    /// After a level up: the ticker starts again from zero and counts what is left above the
    /// value it had reached.
    /// </summary>
    public void LevelTickerDownToZero(RewardAnimationManager.RewardType type)
    {
        Ticker ticker;
        if (_tickers.TryGetValue(type, out ticker))
        {
            float reached = GetTickerValue(type);
            ticker.To = Math.Max(0.0f, ticker.To - reached);
            ticker.From = 0.0f;
            ticker.Start = TimeManager.Now;
        }
    }

    private static float Progress(Ticker ticker)
    {
        if (ticker.Seconds <= 0.0f)
        {
            return 1.0f;
        }
        double elapsed = (TimeManager.Now - ticker.Start).TotalSeconds;
        return (float)Math.Max(0.0, Math.Min(1.0, elapsed / ticker.Seconds));
    }
}
