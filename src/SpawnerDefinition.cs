/// <summary>
/// The units a card or unit spawns. The arrays line up by spawn slot: slot i spawns
/// SpawnCounts[i] units of SpawnIds[i] at SpawnLevels[i] levels above the card's own level,
/// SpawnDeathCounts[i] more when the spawner dies, and SpawnTimeOverloads[i] is that slot's extra
/// deploy time.
/// </summary>
public class SpawnerDefinition
{
    private EntityDefinition[] _spawnDefinitions;

    public string[] SpawnIds { get; set; }

    public int[] SpawnCounts { get; set; }

    public int[] SpawnLevels { get; set; }

    public int[] SpawnDeathCounts { get; set; }

    public FixedFloat[] SpawnTimeOverloads { get; set; }

    /// <summary>
    /// Seconds between two spawns of a spawner that keeps producing units.
    /// </summary>
    public FixedFloat SpawnTime { get; set; }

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
