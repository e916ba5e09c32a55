/// <summary>
/// One entry of the cards table: a card, or an entity that only appears in battle (a spawned unit,
/// a shield, a death blast, a tower). It is made of parts; a part the entity does not have is
/// null, except ArenaUnlock, Cost, Deploy, GUIDisplay and LevelPlugin, which every entry has.
/// </summary>
public class EntityDefinition
{
    private string _id;
    private int _analyticsId;
    private int _descriptionId;
    private CardType _cardType;
    /// <summary>
    /// The five parts from ArenaUnlock to LevelPlugin are read without null checks by the screens,
    /// so an entry that leaves any of them null fails there; GUICard, for example, reads the cost
    /// and arena straight off the Cost and ArenaUnlock parts.
    /// </summary>
    private ArenaUnlockDefinition _arenaUnlockDefinition;
    private CostDefinition _costDefinition;
    private DeployDefinition _deployDefinition;
    private GUIDisplayDefinition _guiDisplayDefinition;
    private LevelPluginDefinition _levelPluginDefinition;
    /// <summary>
    /// Null for an entry without a rarity, in which case GUICard's rarity state reads as an empty
    /// string rather than a rarity name.
    /// </summary>
    private RarityDefinition _rarityDefinition;
    /// <summary>
    /// Null means the entry has no release date, and IsTimeLocked then stays false whatever the
    /// current time is.
    /// </summary>
    private ReleaseDateDefinition _releaseDateDefinition;
    private StatsDisplayDefinition _statsDisplayDefinition;
    private HealthDefinition _healthDefinition;
    private ArmourDefinition _armourDefinition;
    private UnitShieldDefinition _unitShieldDefinition;
    private MovementDefinition _movementDefinition;
    private PanjandrumDefinition _panjandrumDefinition;
    private TargetingDefinition _targetingDefinition;
    /// <summary>
    /// The main weapon is split into two parts: this one gives the time between attacks and
    /// DamageDefinition gives the damage of one attack. BaseDPS reads zero unless both are set.
    /// </summary>
    private ShooterDefinition _shooterDefinition;
    private DamageDefinition _damageDefinition;
    /// <summary>
    /// The second weapon is paired the same way for SecondaryBaseDPS. Either pair can be set
    /// without the other, so an entry may have a secondary weapon only, or a main one only.
    /// </summary>
    private ShooterDefinition _secondaryShooterDefinition;
    private DamageDefinition _secondaryDamageDefinition;
    private SpawnerDefinition _spawnerDefinition;
    private CamoDefinition _camoDefinition;
    private BuffPluginDefinition _buffPluginDefinition;
    private PayloadDefinition _payloadDefinition;
    private DeathDamageDefinition _deathDamageDefinition;
    private CommandPointGeneratorDefinition _commandPointGeneratorDefinition;
    private LimitedAmmoDefinition _limitedAmmoDefinition;
    private TowerDefinition _towerDefinition;

    public string Id
    {
        get { return _id; }
        set { _id = value; }
    }

    /// <summary>
    /// Number the analytics events report the card by.
    /// </summary>
    public int AnalyticsId
    {
        get { return _analyticsId; }
        set { _analyticsId = value; }
    }

    /// <summary>
    /// Key of the card's text in the CardDescriptions string table (the hash of its id).
    /// </summary>
    public int DescriptionId
    {
        get { return _descriptionId; }
        set { _descriptionId = value; }
    }

    public CardType CardType
    {
        get { return _cardType; }
        set { _cardType = value; }
    }

    /// <summary>
    /// GUICard's Arena label prints this part's Arena number, with no null check before the read.
    /// </summary>
    public ArenaUnlockDefinition ArenaUnlockDefinition
    {
        get { return _arenaUnlockDefinition; }
        set { _arenaUnlockDefinition = value; }
    }

    /// <summary>
    /// GUICard's Cost label prints this part's Cost as a plain number, again with no null check
    /// before the read.
    /// </summary>
    public CostDefinition CostDefinition
    {
        get { return _costDefinition; }
        set { _costDefinition = value; }
    }

    public DeployDefinition DeployDefinition
    {
        get { return _deployDefinition; }
        set { _deployDefinition = value; }
    }

    public GUIDisplayDefinition GUIDisplayDefinition
    {
        get { return _guiDisplayDefinition; }
        set { _guiDisplayDefinition = value; }
    }

    /// <summary>
    /// Every entry sets this part, just like the other four parts that are always present.
    /// </summary>
    public LevelPluginDefinition LevelPluginDefinition
    {
        get { return _levelPluginDefinition; }
        set { _levelPluginDefinition = value; }
    }

    public RarityDefinition RarityDefinition
    {
        get { return _rarityDefinition; }
        set { _rarityDefinition = value; }
    }

    /// <summary>
    /// Only IsTimeLocked reads this part here, and it treats null as already released.
    /// </summary>
    public ReleaseDateDefinition ReleaseDateDefinition
    {
        get { return _releaseDateDefinition; }
        set { _releaseDateDefinition = value; }
    }

    public StatsDisplayDefinition StatsDisplayDefinition
    {
        get { return _statsDisplayDefinition; }
        set { _statsDisplayDefinition = value; }
    }

    public HealthDefinition HealthDefinition
    {
        get { return _healthDefinition; }
        set { _healthDefinition = value; }
    }

    public ArmourDefinition ArmourDefinition
    {
        get { return _armourDefinition; }
        set { _armourDefinition = value; }
    }

    public UnitShieldDefinition UnitShieldDefinition
    {
        get { return _unitShieldDefinition; }
        set { _unitShieldDefinition = value; }
    }

    public MovementDefinition MovementDefinition
    {
        get { return _movementDefinition; }
        set { _movementDefinition = value; }
    }

    public PanjandrumDefinition PanjandrumDefinition
    {
        get { return _panjandrumDefinition; }
        set { _panjandrumDefinition = value; }
    }

    public TargetingDefinition TargetingDefinition
    {
        get { return _targetingDefinition; }
        set { _targetingDefinition = value; }
    }

    public ShooterDefinition ShooterDefinition
    {
        get { return _shooterDefinition; }
        set { _shooterDefinition = value; }
    }

    public DamageDefinition DamageDefinition
    {
        get { return _damageDefinition; }
        set { _damageDefinition = value; }
    }

    public ShooterDefinition SecondaryShooterDefinition
    {
        get { return _secondaryShooterDefinition; }
        set { _secondaryShooterDefinition = value; }
    }

    public DamageDefinition SecondaryDamageDefinition
    {
        get { return _secondaryDamageDefinition; }
        set { _secondaryDamageDefinition = value; }
    }

    public SpawnerDefinition SpawnerDefinition
    {
        get { return _spawnerDefinition; }
        set { _spawnerDefinition = value; }
    }

    public CamoDefinition CamoDefinition
    {
        get { return _camoDefinition; }
        set { _camoDefinition = value; }
    }

    public BuffPluginDefinition BuffPluginDefinition
    {
        get { return _buffPluginDefinition; }
        set { _buffPluginDefinition = value; }
    }

    public PayloadDefinition PayloadDefinition
    {
        get { return _payloadDefinition; }
        set { _payloadDefinition = value; }
    }

    public DeathDamageDefinition DeathDamageDefinition
    {
        get { return _deathDamageDefinition; }
        set { _deathDamageDefinition = value; }
    }

    public CommandPointGeneratorDefinition CommandPointGeneratorDefinition
    {
        get { return _commandPointGeneratorDefinition; }
        set { _commandPointGeneratorDefinition = value; }
    }

    public LimitedAmmoDefinition LimitedAmmoDefinition
    {
        get { return _limitedAmmoDefinition; }
        set { _limitedAmmoDefinition = value; }
    }

    public TowerDefinition TowerDefinition
    {
        get { return _towerDefinition; }
        set { _towerDefinition = value; }
    }

    /// <summary>
    /// True until the card's release date has passed (server time).
    /// </summary>
    public bool IsTimeLocked
    {
        // The comparison is strict, so the card unlocks at the exact release time. For example, a
        // release date one second ahead keeps the card locked for one more second, and GUICard
        // shows its ComingSoon state for as long as this is true.
        get { return ReleaseDateDefinition != null && TimeManager.Now < ReleaseDateDefinition.ReleaseDate; }
    }

    /// <summary>
    /// Damage per second of the main weapon at level 1: damage over the seconds between attacks.
    /// </summary>
    public FixedFloat BaseDPS
    {
        get { return CalculateDPS(DamageDefinition, ShooterDefinition); }
    }

    /// <summary>
    /// Damage per second of the secondary weapon at level 1.
    /// </summary>
    public FixedFloat SecondaryBaseDPS
    {
        // Uses the same rule as BaseDPS, only on the secondary pair of parts.
        get { return CalculateDPS(SecondaryDamageDefinition, SecondaryShooterDefinition); }
    }

    /// <summary>
    /// Zero when the weapon or its damage is missing or it has no time between attacks.
    /// </summary>
    private static FixedFloat CalculateDPS(DamageDefinition damage, ShooterDefinition shooter)
    {
        // Zero is the result whenever one of the checks below fails.
        FixedFloat dps = FixedFloat.Zero;
        // The null checks cover entries with no weapon or only half of one. Requiring a positive
        // interval also means a zero or negative TimeBetweenAttacks is never used as a divisor.
        if (damage != null && shooter != null && shooter.TimeBetweenAttacks > FixedFloat.Zero)
        {
            // For example, 100 damage every 2 seconds gives 50, and 30 damage every 0.5 seconds
            // gives 60.
            dps = damage.Damage / shooter.TimeBetweenAttacks;
        }
        // The result is per second because TimeBetweenAttacks is taken as seconds.
        return dps;
    }
}
