using System.Collections.Generic;

/// <summary>
/// The crates table (data/Crates.json). Each entry is one crate; its per-arena values are arrays
/// with one element per arena (arena 1 first), read level by level.
/// </summary>
public class GameData_Crates : GameData<GameData_Crates>
{
    private List<CrateDefinition> _crates = new List<CrateDefinition>();
    private Dictionary<string, CrateDefinition> _cratesById = new Dictionary<string, CrateDefinition>();

    public override string TableId()
    {
        return "Crates";
    }

    public override void Clear()
    {
        _crates.Clear();
        _cratesById.Clear();
    }

    public override void LoadEntry()
    {
        CrateDefinition crate = new CrateDefinition();
        crate.Id = GetString("Id");
        crate.CrateArt = GetString("CrateArt", string.Empty);
        crate.WorldModel = GetString("WorldModel", string.Empty);
        crate.OpenDuration = GetLong("OpenDuration", 0);
        crate.DisplayInShop = GetBool("DisplayInShop", false);
        crate.UnlockArena = GetInt("UnlockArena", 0);

        for (int level = 0; level < NumLevels; level++)
        {
            SetParsingLevel(level);

            CrateArenaData arenaData = new CrateArenaData();
            arenaData.SuppliesMin = GetInt("SuppliesMin", 0);
            arenaData.SuppliesMax = GetInt("SuppliesMax", arenaData.SuppliesMin);
            arenaData.TotalMinCards = GetInt("TotalMinCards", 0);
            arenaData.TotalMaxCards = GetInt("TotalMaxCards", arenaData.TotalMinCards);
            arenaData.DisplayRareMin = GetInt("DisplayRareMin", 0);
            arenaData.DisplayEpicMin = GetInt("DisplayEpicMin", 0);
            arenaData.DisplayLegendaryMin = GetInt("DisplayLegendaryMin", 0);
            arenaData.GoldCost = GetInt("GoldCost", 0);
            crate.AddCrateArenaData(arenaData);
        }
        SetParsingLevel(0);

        crate.InitialiseCRC();

        _crates.Add(crate);
        _cratesById[crate.Id] = crate;
    }

    public int NumCrates
    {
        get { return _crates.Count; }
    }

    public CrateDefinition GetCrate(int index)
    {
        return _crates[index];
    }

    /// <summary>
    /// The crate with the given id, or null when there is none (or the id is null or empty).
    /// </summary>
    public CrateDefinition GetCrate(string id)
    {
        CrateDefinition crate = null;
        if (!string.IsNullOrEmpty(id))
        {
            _cratesById.TryGetValue(id, out crate);
        }
        return crate;
    }
}
