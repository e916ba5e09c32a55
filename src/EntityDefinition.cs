/// <summary>
/// One entry of the cards table: a card, or an entity that only appears in battle (a spawned unit,
/// a shield, a death blast, a tower). It is made of parts; a part the entity does not have is
/// null, except ArenaUnlock, Cost, Deploy, GUIDisplay and LevelPlugin, which every entry has.
/// </summary>
public class EntityDefinition
{
    public string Id { get; set; }

    /// <summary>
    /// Number the analytics events report the card by.
    /// </summary>
    public int AnalyticsId { get; set; }

    /// <summary>
    /// Key of the card's text in the CardDescriptions string table (the hash of its id).
    /// </summary>
    public int DescriptionId { get; set; }

    public CardType CardType { get; set; }

    public ArenaUnlockDefinition ArenaUnlockDefinition { get; set; }

    public CostDefinition CostDefinition { get; set; }

    public DeployDefinition DeployDefinition { get; set; }

    public GUIDisplayDefinition GUIDisplayDefinition { get; set; }

    public LevelPluginDefinition LevelPluginDefinition { get; set; }

    public RarityDefinition RarityDefinition { get; set; }

    public ReleaseDateDefinition ReleaseDateDefinition { get; set; }

    public StatsDisplayDefinition StatsDisplayDefinition { get; set; }

    public HealthDefinition HealthDefinition { get; set; }

    public ArmourDefinition ArmourDefinition { get; set; }

    public UnitShieldDefinition UnitShieldDefinition { get; set; }

    public MovementDefinition MovementDefinition { get; set; }

    public PanjandrumDefinition PanjandrumDefinition { get; set; }

    public TargetingDefinition TargetingDefinition { get; set; }

    public ShooterDefinition ShooterDefinition { get; set; }

    public DamageDefinition DamageDefinition { get; set; }

    public ShooterDefinition SecondaryShooterDefinition { get; set; }

    public DamageDefinition SecondaryDamageDefinition { get; set; }

    public SpawnerDefinition SpawnerDefinition { get; set; }

    public CamoDefinition CamoDefinition { get; set; }

    public BuffPluginDefinition BuffPluginDefinition { get; set; }

    public PayloadDefinition PayloadDefinition { get; set; }

    public DeathDamageDefinition DeathDamageDefinition { get; set; }

    public CommandPointGeneratorDefinition CommandPointGeneratorDefinition { get; set; }

    public LimitedAmmoDefinition LimitedAmmoDefinition { get; set; }

    public TowerDefinition TowerDefinition { get; set; }

    /// <summary>
    /// True until the card's release date has passed (server time).
    /// </summary>
    public bool IsTimeLocked
    {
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
        get { return CalculateDPS(SecondaryDamageDefinition, SecondaryShooterDefinition); }
    }

    /// <summary>
    /// Zero when the weapon or its damage is missing or it has no time between attacks.
    /// </summary>
    private static FixedFloat CalculateDPS(DamageDefinition damage, ShooterDefinition shooter)
    {
        FixedFloat dps = FixedFloat.Zero;
        if (damage != null && shooter != null && shooter.TimeBetweenAttacks > FixedFloat.Zero)
        {
            dps = damage.Damage / shooter.TimeBetweenAttacks;
        }
        return dps;
    }
}
