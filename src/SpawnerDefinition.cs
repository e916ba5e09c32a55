/// <summary>
/// The units a card or unit spawns. The arrays line up by spawn slot: slot i spawns
/// SpawnCounts[i] units of SpawnIds[i] at SpawnLevels[i] levels above the card's own level,
/// SpawnDeathCounts[i] more when the spawner dies, and SpawnTimeOverloads[i] is that slot's extra
/// deploy time.
/// </summary>
public class SpawnerDefinition
{
    private EntityDefinition[] _spawnDefinitions;
    private string[] _spawnIds;
    private int[] _spawnCounts;
    private int[] _spawnLevels;
    private int[] _spawnDeathCounts;
    private FixedFloat[] _spawnTimeOverloads;
    private FixedFloat _spawnTime;

    public string[] SpawnIds
    {
        get { return _spawnIds; }
        set { _spawnIds = value; }
    }

    public int[] SpawnCounts
    {
        get { return _spawnCounts; }
        set { _spawnCounts = value; }
    }

    public int[] SpawnLevels
    {
        get { return _spawnLevels; }
        set { _spawnLevels = value; }
    }

    public int[] SpawnDeathCounts
    {
        get { return _spawnDeathCounts; }
        set { _spawnDeathCounts = value; }
    }

    public FixedFloat[] SpawnTimeOverloads
    {
        get { return _spawnTimeOverloads; }
        set { _spawnTimeOverloads = value; }
    }

    /// <summary>
    /// Seconds between two spawns of a spawner that keeps producing units.
    /// </summary>
    public FixedFloat SpawnTime
    {
        get { return _spawnTime; }
        set { _spawnTime = value; }
    }

    /// <summary>
    /// The definitions of SpawnIds, looked up in the cards table on first use (the spawned units
    /// may be listed after their spawner).
    /// </summary>
    public EntityDefinition[] SpawnDefinitions
    {
        get
        {
            if (_spawnDefinitions == null)
            {
                EntityDefinition[] definitions = new EntityDefinition[SpawnIds.Length];
                for (int i = 0; i < SpawnIds.Length; i++)
                {
                    definitions[i] = GameData<GameData_Cards>.Instance.GetCard(SpawnIds[i]);
                }
                _spawnDefinitions = definitions;
            }
            return _spawnDefinitions;
        }
    }
}
