using System.Collections.Generic;

/// <summary>
/// One crate type from the crates table. OpenDuration is in seconds: how long a crate in a slot
/// takes to open, and for the timed rewards (free and promo crates) the time between two crates.
/// Arena data is kept per arena, index 0 being arena 1.
/// The definition keeps a CRC of its values, taken when the table loads; every crate action checks
/// it first, so values changed in memory are refused.
/// </summary>
public class CrateDefinition
{
    private List<CrateArenaData> _arenaData = new List<CrateArenaData>();
    private int _crc = 0;
    private string _id;
    private string _crateArt;
    private string _worldModel;
    private long _openDuration;
    private bool _displayInShop;
    private int _unlockArena;

    public string Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public string CrateArt
    {
        get { return _crateArt; }
        set { _crateArt = value; }
    }

    public string WorldModel
    {
        get { return _worldModel; }
        set { _worldModel = value; }
    }

    public long OpenDuration
    {
        get { return _openDuration; }
        set { _openDuration = value; }
    }

    public bool DisplayInShop
    {
        get { return _displayInShop; }
        set { _displayInShop = value; }
    }

    /// <summary>
    /// The arena a player must have reached before the crate's timed reward runs.
    /// </summary>
    public int UnlockArena
    {
        get { return _unlockArena; }
        set { _unlockArena = value; }
    }

    public void AddCrateArenaData(CrateArenaData arenaData)
    {
        _arenaData.Add(arenaData);
    }

    /// <summary>
    /// The data of an arena by 0-based index; an index past either end reads the nearest arena
    /// that has data, so a crate with fewer arenas than the game keeps its last values.
    /// Null only when the crate has no arena data at all.
    /// </summary>
    public CrateArenaData GetCrateArenaData(int arenaIndex)
    {
        if (_arenaData.Count == 0)
        {
            return null;
        }

        if (arenaIndex < 0)
        {
            arenaIndex = 0;
        }
        else if (arenaIndex >= _arenaData.Count)
        {
            arenaIndex = _arenaData.Count - 1;
        }

        return _arenaData[arenaIndex];
    }

    /// <summary>
    /// The gold price in a (1-based) arena.
    /// </summary>
    public int GetPurchaseCost(int arena)
    {
        CrateArenaData arenaData = GetCrateArenaData(arena - 1);
        return (null != arenaData) ? arenaData.GoldCost : 0;
    }

    public void InitialiseCRC()
    {
        _crc = CalculateCRC();
    }

    public bool ValidateCRC()
    {
        return (_crc == CalculateCRC());
    }

    private int CalculateCRC()
    {
        uint crc = 0;

        StringUID.InitialiseCRCGeneration(ref crc);
        StringUID.CRCGenerationAddString(Id, ref crc);
        StringUID.CRCGenerationAddInt((int)OpenDuration, ref crc);
        StringUID.CRCGenerationAddInt((int)(OpenDuration >> 32), ref crc);
        StringUID.CRCGenerationAddInt(DisplayInShop ? 1 : 0, ref crc);
        StringUID.CRCGenerationAddInt(UnlockArena, ref crc);
        for (int i = 0; i < _arenaData.Count; i++)
        {
            _arenaData[i].AddToCRC(ref crc);
        }
        StringUID.FinaliseCRCGeneration(ref crc);

        return (int)crc;
    }
}
