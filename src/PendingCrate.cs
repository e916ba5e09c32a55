using System;
using PlayerIOClient;

/// <summary>
/// A crate waiting in one of the player's slots, with the arena it was earned in. It opens in
/// server time: StartOpening sets the time it will be open, OpenDuration seconds later, and from
/// then TimeTillOpen counts down to 0, when CanOpen becomes true. Only one crate of the slots
/// opens at a time.
/// </summary>
public class PendingCrate
{
    private CrateDefinition _crateType;
    private int _arena;
    private bool _opening = false;
    private DateTime _openTime = DateTime.MinValue;

    public PendingCrate(CrateDefinition crateType, int arena)
    {
        _crateType = crateType;
        _arena = arena;
    }

    /// <summary>
    /// A crate as Save wrote it. CrateType is null when the crates table has no such crate.
    /// </summary>
    public PendingCrate(DatabaseObject data)
    {
        _crateType = GameData<GameData_Crates>.Instance.GetCrate(data.GetString("Crate", string.Empty));
        _arena = data.GetInt("Arena", 1);
        _opening = data.GetBool("Opening", false);
        _openTime = data.GetDateTime("OpenTime", DateTime.MinValue);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("Crate", (null != _crateType) ? _crateType.Id : string.Empty);
        data.Set("Arena", _arena);
        data.Set("Opening", _opening);
        if (_opening)
        {
            data.Set("OpenTime", _openTime);
        }
    }

    public CrateDefinition CrateType
    {
        get { return _crateType; }
    }

    public int Arena
    {
        get { return _arena; }
    }

    public bool Opening
    {
        get { return _opening; }
    }

    /// <summary>
    /// Seconds until the crate is open: counting down while it opens, the full open duration
    /// before it has started.
    /// </summary>
    public long TimeTillOpen
    {
        get
        {
            if (!_opening)
            {
                return _crateType.OpenDuration;
            }

            double seconds = (_openTime - TimeManager.Now).TotalSeconds;
            return (seconds > 0.0) ? (long)Math.Ceiling(seconds) : 0;
        }
    }

    /// <summary>
    /// True once the crate has opened and can be collected.
    /// </summary>
    public bool CanOpen
    {
        get { return _opening && TimeTillOpen <= 0; }
    }

    /// <summary>
    /// Starts the crate opening, unless it already is or another crate of the player's slots is
    /// still opening. The change is saved with the player.
    /// </summary>
    public void StartOpening()
    {
        if (_opening)
        {
            return;
        }

        PlayerData playerData = Singleton<CrateManager>.Instance.PlayerData;
        if (null != playerData)
        {
            for (int i = 0; i < PlayerData.NumCrates; i++)
            {
                PendingCrate other = playerData.CrateSlots[i];
                if (null != other && other != this && other.Opening && other.TimeTillOpen > 0)
                {
                    return;
                }
            }
        }

        _opening = true;
        _openTime = TimeManager.Now.AddSeconds(_crateType.OpenDuration);

        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (null != player)
        {
            player.RequestSave();
        }
    }
}
