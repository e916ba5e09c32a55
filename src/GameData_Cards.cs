using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The cards table (data/Cards.json): every card and every battle-only entity, by id and in table
/// order. Each entry becomes an EntityDefinition whose parts are filled from the entry's keys; a
/// part whose keys are absent stays null. A list is a JSON array, read one element per parsing
/// level (for example "SpawnIds": ["Rifleman", "Officer"]).
/// </summary>
public class GameData_Cards : GameData<GameData_Cards>
{
    private List<EntityDefinition> _cards = new List<EntityDefinition>();
    private Dictionary<string, EntityDefinition> _cardsById = new Dictionary<string, EntityDefinition>();

    private static readonly FixedFloat _sDefaultStatIncreasePerLevel = FixedFloat.FromFixedValue(1000);

    public GameData_Cards()
    {
    }

    public override string TableId()
    {
        return "Cards";
    }

    public override void Clear()
    {
        _cards.Clear();
        _cardsById.Clear();
    }

    public override void LoadEntry()
    {
        EntityDefinition definition = new EntityDefinition();
        definition.Id = GetString("Id");
        definition.AnalyticsId = GetInt("AnalyticsId", _cards.Count + 1);
        definition.DescriptionId = StringUID.GenerateUID(definition.Id);
        definition.CardType = GetEnum("CardType", CardType.Unit);

        // Parts every entry has.
        definition.ArenaUnlockDefinition = new ArenaUnlockDefinition();
        definition.ArenaUnlockDefinition.Arena = GetInt("ArenaUnlock", ArenaType.Undefined);

        definition.CostDefinition = new CostDefinition();
        definition.CostDefinition.Cost = GetInt("Cost", 0);

        definition.DeployDefinition = new DeployDefinition();
        definition.DeployDefinition.DeployCount = GetInt("DeployCount", 1);
        definition.DeployDefinition.DeployTime = GetFixedFloat("DeployTime", FixedFloat.Zero);
        definition.DeployDefinition.CanSwitchSide = GetBool("CanSwitchSide", false);

        definition.GUIDisplayDefinition = new GUIDisplayDefinition();
        definition.GUIDisplayDefinition.DeckScreenSortOrder = GetInt("DeckScreenSortOrder", _cards.Count);

        definition.LevelPluginDefinition = new LevelPluginDefinition();
        definition.LevelPluginDefinition.StatIncreasePerLevel = GetFixedFloat("LevelStatIncrease", _sDefaultStatIncreasePerLevel);

        // Optional parts.
        if (HasValue("Rarity"))
        {
            definition.RarityDefinition = RarityDefinition.Get(GetEnum("Rarity", RarityDefinition.RarityType.Common));
        }

        if (HasValue("ReleaseDate"))
        {
            definition.ReleaseDateDefinition = new ReleaseDateDefinition();
            definition.ReleaseDateDefinition.ReleaseDate = GetDateTime("ReleaseDate");
        }

        if (HasValue("Stats"))
        {
            definition.StatsDisplayDefinition = new StatsDisplayDefinition();
            definition.StatsDisplayDefinition.StatsDisplay = ParseStats();
        }

        if (HasValue("Health"))
        {
            definition.HealthDefinition = new HealthDefinition();
            definition.HealthDefinition.BaseHealth = GetFixedFloat("Health");
            definition.HealthDefinition.HealthDecayPercentage = GetFixedFloat("HealthDecay", FixedFloat.Zero);
        }

        if (HasValue("Armour"))
        {
            definition.ArmourDefinition = new ArmourDefinition();
            definition.ArmourDefinition.Armour = GetFixedFloat("Armour");
        }

        if (HasValue("ShieldId"))
        {
            definition.UnitShieldDefinition = new UnitShieldDefinition();
            definition.UnitShieldDefinition.ShieldId = GetString("ShieldId");
            definition.UnitShieldDefinition.ShieldedMaxRotation = GetFixedFloat("ShieldedMaxRotation", FixedFloat.Zero);
        }

        if (HasValue("Speed"))
        {
            definition.MovementDefinition = new MovementDefinition();
            definition.MovementDefinition.Speed = GetFixedFloat("Speed");
            definition.MovementDefinition.MaxRotation = GetFixedFloat("MaxRotation", FixedFloat.Zero);
        }

        if (HasValue("PanjandrumMaxSpeed"))
        {
            definition.PanjandrumDefinition = new PanjandrumDefinition();
            definition.PanjandrumDefinition.Acceleration = GetFixedFloat("PanjandrumAcceleration", FixedFloat.Zero);
            definition.PanjandrumDefinition.MinSpeed = GetFixedFloat("PanjandrumMinSpeed", FixedFloat.Zero);
            definition.PanjandrumDefinition.MaxSpeed = GetFixedFloat("PanjandrumMaxSpeed");
        }

        if (HasValue("PreferedTarget") || HasValue("AgroRange"))
        {
            definition.TargetingDefinition = new TargetingDefinition();
            definition.TargetingDefinition.PreferedTarget = GetEnum("PreferedTarget", TargetingDefinition.TargetType.All);
            definition.TargetingDefinition.AgroRange = GetFixedFloat("AgroRange", FixedFloat.Zero);
        }

        definition.ShooterDefinition = ParseShooter(string.Empty);
        definition.DamageDefinition = ParseDamage(string.Empty);
        definition.SecondaryShooterDefinition = ParseShooter("Secondary");
        definition.SecondaryDamageDefinition = ParseDamage("Secondary");

        if (HasValue("SpawnIds"))
        {
            definition.SpawnerDefinition = ParseSpawner();
        }

        if (HasValue("CamoSpeed"))
        {
            definition.CamoDefinition = new CamoDefinition();
            definition.CamoDefinition.CamoSpeed = GetFixedFloat("CamoSpeed");
        }

        if (HasValue("BuffPower"))
        {
            definition.BuffPluginDefinition = new BuffPluginDefinition();
            definition.BuffPluginDefinition.Power = GetFixedFloat("BuffPower");
            definition.BuffPluginDefinition.RegionScale = GetFixedFloat("BuffRegionScale", FixedFloat.Zero);
        }

        if (HasValue("PayloadTargetsX"))
        {
            definition.PayloadDefinition = new PayloadDefinition();
            definition.PayloadDefinition.PayloadTargets = ParsePayloadTargets();
        }

        if (HasValue("DeathDamageId"))
        {
            definition.DeathDamageDefinition = new DeathDamageDefinition();
            definition.DeathDamageDefinition.DeathDamageId = GetString("DeathDamageId");
        }

        if (HasValue("CommandPointsPerSecond"))
        {
            definition.CommandPointGeneratorDefinition = new CommandPointGeneratorDefinition();
            definition.CommandPointGeneratorDefinition.CommandPointsPerSecond = GetFixedFloat("CommandPointsPerSecond");
        }

        definition.LimitedAmmoDefinition = LimitedAmmoDefinitionParser.Parse(this);

        if (HasValue("CrownTower"))
        {
            definition.TowerDefinition = new TowerDefinition();
            definition.TowerDefinition.CrownTower = GetBool("CrownTower", false);
        }

        // A repeated id replaces the earlier entry in the lookup by id.
        _cards.Add(definition);
        _cardsById[definition.Id] = definition;
    }

    public int NumCards
    {
        get { return _cards.Count; }
    }

    public EntityDefinition GetCard(int index)
    {
        return _cards[index];
    }

    /// <summary>
    /// The entry with the given id, or null when there is none.
    /// </summary>
    public EntityDefinition GetCard(string id)
    {
        EntityDefinition result = null;
        if (id != null)
        {
            _cardsById.TryGetValue(id, out result);
        }
        return result;
    }

    /// <summary>
    /// A weapon, read from the keys prefix + "Range", "Projectile", "ProjectileSpeed",
    /// "TimeBetweenAttacks" and "TurretRotationSpeed"; null without a range.
    /// </summary>
    private ShooterDefinition ParseShooter(string prefix)
    {
        ShooterDefinition shooter = null;
        if (HasValue(prefix + "Range"))
        {
            shooter = new ShooterDefinition();
            shooter.Range = GetFixedFloat(prefix + "Range");
            shooter.Projectile = GetString(prefix + "Projectile", string.Empty);
            shooter.ProjectileSpeed = GetFixedFloat(prefix + "ProjectileSpeed", FixedFloat.Zero);
            shooter.TimeBetweenAttacks = GetFixedFloat(prefix + "TimeBetweenAttacks", FixedFloat.One);
            shooter.TurretRotationSpeed = GetFixedFloat(prefix + "TurretRotationSpeed", FixedFloat.Zero);
        }
        return shooter;
    }

    /// <summary>
    /// Damage, read from the keys prefix + "Damage", "ImpactType", "ImpactScale" and
    /// "ArmourPenetration"; null without a damage value.
    /// </summary>
    private DamageDefinition ParseDamage(string prefix)
    {
        DamageDefinition damage = null;
        if (HasValue(prefix + "Damage"))
        {
            damage = new DamageDefinition();
            damage.Damage = GetFixedFloat(prefix + "Damage");
            damage.ImpactType = GetEnum(prefix + "ImpactType", DamageDefinition.DamageImpactType.Direct);
            damage.ImpactScale = GetFixedFloat(prefix + "ImpactScale", FixedFloat.Zero);
            damage.ArmourPenetration = GetFixedFloat(prefix + "ArmourPenetration", FixedFloat.Zero);
        }
        return damage;
    }

    /// <summary>
    /// The spawn slots, one per element of SpawnIds. SpawnCounts, SpawnLevels, SpawnDeathCounts
    /// and SpawnTimeOverloads are lined up with SpawnIds; a slot they leave out gets 1 unit, 1
    /// level, 0 death spawns and no extra time.
    /// </summary>
    private SpawnerDefinition ParseSpawner()
    {
        SpawnerDefinition spawner = new SpawnerDefinition();
        spawner.SpawnIds = ReadList("SpawnIds").ToArray();
        int slots = spawner.SpawnIds.Length;
        spawner.SpawnCounts = new int[slots];
        spawner.SpawnLevels = new int[slots];
        spawner.SpawnDeathCounts = new int[slots];
        spawner.SpawnTimeOverloads = new FixedFloat[slots];
        for (int i = 0; i < slots; i++)
        {
            SetParsingLevel(i);
            spawner.SpawnCounts[i] = GetInt("SpawnCounts", 1);
            spawner.SpawnLevels[i] = GetInt("SpawnLevels", 1);
            spawner.SpawnDeathCounts[i] = GetInt("SpawnDeathCounts", 0);
            spawner.SpawnTimeOverloads[i] = GetFixedFloat("SpawnTimeOverloads", FixedFloat.Zero);
        }
        SetParsingLevel(0);
        spawner.SpawnTime = GetFixedFloat("SpawnTime", FixedFloat.Zero);
        return spawner;
    }

    /// <summary>
    /// Drop points, from the lined-up lists PayloadTargetsX and PayloadTargetsY (a y left out is
    /// 0).
    /// </summary>
    private FixedVector2[] ParsePayloadTargets()
    {
        List<string> xs = ReadList("PayloadTargetsX");
        FixedVector2[] points = new FixedVector2[xs.Count];
        for (int i = 0; i < xs.Count; i++)
        {
            SetParsingLevel(i);
            points[i] = new FixedVector2(FixedFloat.Parse(xs[i]), GetFixedFloat("PayloadTargetsY", FixedFloat.Zero));
        }
        SetParsingLevel(0);
        return points;
    }

    /// <summary>
    /// Stat rows, each "Type[:BarMax][:Spawned][:Index=N][:Child=Type]". BarMax is the value of a
    /// full bar (left out or 0 for a row shown as text), Spawned reads the stat from the spawned
    /// unit, Index picks the spawn slot and Child makes the row stand in for that stat of the
    /// spawned units. For example ["Health:2000", "SpawnUnit", "DeployCount:10:Child=DeployCount"].
    /// </summary>
    private CardStatDisplay ParseStats()
    {
        CardStatDisplay display = new CardStatDisplay();
        foreach (string item in ReadList("Stats"))
        {
            string[] fields = item.Split(':');
            CardStat stat = new CardStat();
            stat.Type = (CardStat.CardStatType)Enum.Parse(typeof(CardStat.CardStatType), fields[0].Trim());
            stat.BarMaxValue = FixedFloat.Zero;
            stat.ChildStatOverride = CardStat.CardStatType.None;
            for (int i = 1; i < fields.Length; i++)
            {
                string field = fields[i].Trim();
                if (field == "Spawned")
                {
                    stat.StatsFromSpawned = true;
                }
                else if (field.StartsWith("Index="))
                {
                    stat.SpawnedDefinitionIndex = int.Parse(field.Substring("Index=".Length), CultureInfo.InvariantCulture);
                }
                else if (field.StartsWith("Child="))
                {
                    stat.ChildStatOverride = (CardStat.CardStatType)Enum.Parse(typeof(CardStat.CardStatType), field.Substring("Child=".Length));
                }
                else
                {
                    stat.BarMaxValue = FixedFloat.Parse(field);
                }
            }
            display.DisplayedStats.Add(stat);
        }
        return display;
    }

    /// <summary>
    /// The elements of a list value, one per parsing level, up to the first level it has none.
    /// </summary>
    private List<string> ReadList(string id)
    {
        List<string> values = new List<string>();
        for (int level = 0; level < NumLevels; level++)
        {
            SetParsingLevel(level);
            if (!HasValue(id))
            {
                break;
            }
            values.Add(GetString(id));
        }
        SetParsingLevel(0);
        return values;
    }
}
