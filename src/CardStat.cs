/// <summary>
/// Works out the displayed value of one stat of an entity definition, picked by Type. GetStatValue
/// takes the level-independent number from GetStatBaseValue and scales it for the given level.
/// GetStatBaseValue and GetStatStringValue first choose which definition to read. They read the
/// spawner's SpawnDefinitions entry at SpawnedDefinitionIndex when the deploy count is zero or
/// StatsFromSpawned is set and the index is in range, and otherwise read the passed definition
/// itself. Missing components leave the result at zero or at an empty string, and
/// CanHaveStatIncrease marks the types whose value grows with level.
/// </summary>
public class CardStat
{
	/// <summary>
	/// GetStatBaseValue has no case for None, SpawnUnit or DeathSpawnUnit, so those always give
	/// zero there. Only SpawnUnit and DeathSpawnUnit produce text in GetStatStringValue.
	/// </summary>
	public enum CardStatType
	{
		None,
		Damage,
		DPS,
		DeployTime,
		DeployCount,
		OverloadTotalDeployTime,
		Health,
		ShieldHealth,
		MovementSpeed,
		PanjandrumAcceleration,
		PanjandrumMinDamage,
		PanjandrumMaxDamage,
		PanjandrumStunDamage,
		PanjandrumMinSpeed,
		PanjandrumMaxSpeed,
		RotationSpeed,
		ShieldRotationSpeed,
		TurretSpeed,
		Range,
		HitSpeed,
		SpawnUnit,
		SpawnTime,
		SpawnCount,
		SpawnLevel,
		CommandPointGeneration,
		Lifetime,
		Radius,
		AreaDamage,
		StealthSpeed,
		BuffRange,
		BuffValue,
		PayloadCount,
		AgroRange,
		DeathEffectRadius,
		DeathEffectDamage,
		DeathSpawnUnit,
		DeathSpawnCount,
		DebuffRange,
		DebuffValue,
		SecondaryDamage,
		SecondaryDPS,
		SecondaryHitSpeed,
		SecondaryRange,
		SecondaryRadius,
		MaxAmmo
	}

	/// <summary>
	/// Computed once and used as the id of the localisation table that GetStatStringValue reads
	/// unit names from.
	/// </summary>
	public static readonly int _sCardNames = StringUID.GenerateUID("CardNames");

	/// <summary>
	/// Index into the spawner's parallel arrays (SpawnDefinitions, SpawnCounts, SpawnLevels). A
	/// negative or out-of-range value makes the redirect checks fail, so stats are read from the
	/// passed definition instead.
	/// </summary>
	public int SpawnedDefinitionIndex;

	public CardStatType Type;

	public FixedFloat BarMaxValue;

	/// <summary>
	/// When true, stats come from the spawned definition even if the deploy count is nonzero.
	/// </summary>
	public bool StatsFromSpawned;

	public CardStatType ChildStatOverride;

	/// <summary>
	/// Returns true for the same set of types that GetStatValue scales by level, plus SpawnLevel.
	/// If either list changes without the other, the flag and the computed value disagree.
	/// </summary>
	public static bool CanHaveStatIncrease(CardStatType type)
	{
		bool result = false;
		switch (type)
		{
		case CardStatType.Damage:
		case CardStatType.DPS:
		case CardStatType.Health:
		case CardStatType.ShieldHealth:
		case CardStatType.PanjandrumMinDamage:
		case CardStatType.PanjandrumMaxDamage:
		case CardStatType.PanjandrumStunDamage:
		case CardStatType.SecondaryDamage:
		case CardStatType.SecondaryDPS:
		case CardStatType.SpawnLevel:
		case CardStatType.AreaDamage:
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns the localised name of the first spawn id of the chosen definition for SpawnUnit and
	/// DeathSpawnUnit, and an empty string for every other type. The level argument is not used.
	/// </summary>
	public string GetStatStringValue(EntityDefinition definition, int level)
	{
		string text = string.Empty;
		EntityDefinition entityDefinition = definition;
		// All five conditions must hold to redirect. For example, with DeployCount 0,
		// SpawnedDefinitionIndex 1 and two SpawnDefinitions, the stats come from
		// SpawnDefinitions[1]. With index 2 they stay on the passed definition.
		if (definition.DeployDefinition != null && (definition.DeployDefinition.DeployCount == 0 || StatsFromSpawned) && definition.SpawnerDefinition != null && SpawnedDefinitionIndex >= 0 && SpawnedDefinitionIndex < definition.SpawnerDefinition.SpawnDefinitions.Length)
		{
			entityDefinition = definition.SpawnerDefinition.SpawnDefinitions[SpawnedDefinitionIndex];
		}
		CardStatType type = Type;
		if (type == CardStatType.SpawnUnit || type == CardStatType.DeathSpawnUnit)
		{
			if (entityDefinition.SpawnerDefinition != null)
			{
				// Only SpawnIds[0] is looked up, so the array must have at least one entry
				// whenever a spawner is present.
				text = Singleton<LocalisationManager>.Instance.GetTable(_sCardNames).GetString(StringUID.GenerateUID(entityDefinition.SpawnerDefinition.SpawnIds[0]));
			}
		}
		return text;
	}

	/// <summary>
	/// Damage, health and DPS style types multiply the base value by a level modifier. For example,
	/// a base of 100 with a modifier of 1.2 gives 120. SpawnLevel instead adds level − 1, so base 2
	/// at level 3 gives 4 and level 1 adds nothing. Other types ignore the level.
	/// </summary>
	public FixedFloat GetStatValue(EntityDefinition definition, int level)
	{
		FixedFloat statBaseValue = GetStatBaseValue(definition);
		switch (Type)
		{
		case CardStatType.Damage:
		case CardStatType.DPS:
		case CardStatType.Health:
		case CardStatType.ShieldHealth:
		case CardStatType.PanjandrumMinDamage:
		case CardStatType.PanjandrumMaxDamage:
		case CardStatType.PanjandrumStunDamage:
		case CardStatType.SecondaryDamage:
		case CardStatType.SecondaryDPS:
		case CardStatType.AreaDamage:
		{
			// The modifier depends on both the level and the rarity. LevelPluginDefinition is not
			// null-checked, so it must exist for these types.
			FixedFloat statModifier = definition.LevelPluginDefinition.GetStatModifier(level, definition.RarityDefinition);
			statBaseValue *= statModifier;
			break;
		}
		case CardStatType.SpawnLevel:
			statBaseValue += FixedFloat.FromIntValue(level - 1);
			break;
		}
		return statBaseValue;
	}

	/// <summary>
	/// Builds the level-independent value starting from zero. A type with no case, or a missing
	/// component, returns zero.
	/// </summary>
	public FixedFloat GetStatBaseValue(EntityDefinition definition)
	{
		FixedFloat baseValue = FixedFloat.Zero;
		EntityDefinition entityDefinition = definition;
		if (definition.DeployDefinition != null && (definition.DeployDefinition.DeployCount == 0 || StatsFromSpawned) && definition.SpawnerDefinition != null && SpawnedDefinitionIndex >= 0 && SpawnedDefinitionIndex < definition.SpawnerDefinition.SpawnDefinitions.Length)
		{
			entityDefinition = definition.SpawnerDefinition.SpawnDefinitions[SpawnedDefinitionIndex];
		}
		switch (Type)
		{
		case CardStatType.Damage:
		case CardStatType.AreaDamage:
			if (entityDefinition.DamageDefinition != null)
			{
				baseValue = entityDefinition.DamageDefinition.Damage;
			}
			break;
		case CardStatType.DPS:
			baseValue = entityDefinition.BaseDPS;
			break;
		case CardStatType.DeployTime:
			baseValue = entityDefinition.DeployDefinition.DeployTime;
			break;
		case CardStatType.DeployCount:
			// Unlike most cases, this reads the passed definition. It uses SpawnCounts[index] when
			// redirecting and the index is in range, or DeployCount when there is no spawner. A
			// spawner with an out-of-range index leaves zero.
			if (definition.DeployDefinition.DeployCount == 0 || StatsFromSpawned)
			{
				if (definition.SpawnerDefinition != null)
				{
					if (definition.SpawnerDefinition.SpawnCounts != null && SpawnedDefinitionIndex >= 0 && SpawnedDefinitionIndex < definition.SpawnerDefinition.SpawnCounts.Length)
					{
						baseValue = FixedFloat.FromIntValue(definition.SpawnerDefinition.SpawnCounts[SpawnedDefinitionIndex]);
					}
				}
				else
				{
					baseValue = FixedFloat.FromIntValue(definition.DeployDefinition.DeployCount);
				}
			}
			else
			{
				baseValue = FixedFloat.FromIntValue(definition.DeployDefinition.DeployCount);
			}
			break;
		case CardStatType.OverloadTotalDeployTime:
			// Takes the largest overload time, starting from zero. For example, {1.5, 3, 2} gives
			// 3, and all-negative entries leave zero.
			if (definition.SpawnerDefinition != null && definition.SpawnerDefinition.SpawnTimeOverloads != null && definition.SpawnerDefinition.SpawnTimeOverloads.Length > 0)
			{
				for (int i = 0; i < definition.SpawnerDefinition.SpawnTimeOverloads.Length; i++)
				{
					if (definition.SpawnerDefinition.SpawnTimeOverloads[i] > baseValue)
					{
						baseValue = definition.SpawnerDefinition.SpawnTimeOverloads[i];
					}
				}
			}
			break;
		case CardStatType.Health:
			if (entityDefinition.HealthDefinition != null)
			{
				baseValue = entityDefinition.HealthDefinition.BaseHealth;
			}
			break;
		case CardStatType.ShieldHealth:
			if (entityDefinition.UnitShieldDefinition != null && entityDefinition.UnitShieldDefinition.ShieldDefinition != null && entityDefinition.UnitShieldDefinition.ShieldDefinition.HealthDefinition != null)
			{
				baseValue = entityDefinition.UnitShieldDefinition.ShieldDefinition.HealthDefinition.BaseHealth;
			}
			break;
		case CardStatType.MovementSpeed:
			if (entityDefinition.MovementDefinition != null)
			{
				baseValue = entityDefinition.MovementDefinition.Speed;
			}
			break;
		case CardStatType.PanjandrumAcceleration:
			if (entityDefinition.PanjandrumDefinition != null)
			{
				baseValue = entityDefinition.PanjandrumDefinition.Acceleration;
			}
			break;
		case CardStatType.PanjandrumMinDamage:
			if (entityDefinition.PanjandrumDefinition != null && entityDefinition.DamageDefinition != null)
			{
				// Damage is scaled by the damage scale at minimum speed here and at maximum speed
				// in the next case, giving the two ends of the damage range.
				baseValue = entityDefinition.DamageDefinition.Damage * entityDefinition.PanjandrumDefinition.CalculateDamageScale(entityDefinition.PanjandrumDefinition.MinSpeed);
			}
			break;
		case CardStatType.PanjandrumMaxDamage:
			if (entityDefinition.PanjandrumDefinition != null && entityDefinition.DamageDefinition != null)
			{
				baseValue = entityDefinition.DamageDefinition.Damage * entityDefinition.PanjandrumDefinition.CalculateDamageScale(entityDefinition.PanjandrumDefinition.MaxSpeed);
			}
			break;
		case CardStatType.PanjandrumMinSpeed:
			if (entityDefinition.PanjandrumDefinition != null)
			{
				baseValue = entityDefinition.PanjandrumDefinition.MinSpeed;
			}
			break;
		case CardStatType.PanjandrumMaxSpeed:
			if (entityDefinition.PanjandrumDefinition != null)
			{
				baseValue = entityDefinition.PanjandrumDefinition.MaxSpeed;
			}
			break;
		case CardStatType.PanjandrumStunDamage:
			if (entityDefinition.PanjandrumDefinition != null && entityDefinition.SecondaryDamageDefinition != null)
			{
				baseValue = entityDefinition.SecondaryDamageDefinition.Damage;
			}
			break;
		case CardStatType.RotationSpeed:
			if (entityDefinition.MovementDefinition != null)
			{
				// Rotation values are multiplied by Rad2Deg so they are shown in degrees.
				baseValue = entityDefinition.MovementDefinition.MaxRotation * FixedFloat.Rad2Deg;
			}
			break;
		case CardStatType.ShieldRotationSpeed:
			if (entityDefinition.UnitShieldDefinition != null)
			{
				baseValue = entityDefinition.UnitShieldDefinition.ShieldedMaxRotation * FixedFloat.Rad2Deg;
			}
			break;
		case CardStatType.TurretSpeed:
			if (entityDefinition.ShooterDefinition != null)
			{
				baseValue = entityDefinition.ShooterDefinition.TurretRotationSpeed * FixedFloat.Rad2Deg;
			}
			break;
		case CardStatType.Range:
			if (entityDefinition.ShooterDefinition != null)
			{
				baseValue = entityDefinition.ShooterDefinition.Range;
			}
			break;
		case CardStatType.HitSpeed:
			if (entityDefinition.ShooterDefinition != null)
			{
				baseValue = entityDefinition.ShooterDefinition.TimeBetweenAttacks;
			}
			break;
		case CardStatType.SpawnLevel:
			// The bound is checked against SpawnDefinitions but SpawnLevels is indexed, so both
			// arrays need at least as many entries as the index requires.
			if (definition.SpawnerDefinition != null && SpawnedDefinitionIndex >= 0 && SpawnedDefinitionIndex < definition.SpawnerDefinition.SpawnDefinitions.Length)
			{
				baseValue = FixedFloat.FromIntValue(definition.SpawnerDefinition.SpawnLevels[SpawnedDefinitionIndex]);
			}
			break;
		case CardStatType.SpawnTime:
			if (entityDefinition.SpawnerDefinition != null)
			{
				baseValue = entityDefinition.SpawnerDefinition.SpawnTime;
			}
			break;
		case CardStatType.SpawnCount:
			// The bound comes from the passed definition's SpawnDefinitions while the count comes
			// from the chosen definition's SpawnCounts, so the index must be valid for both.
			if (entityDefinition.SpawnerDefinition != null && SpawnedDefinitionIndex >= 0 && SpawnedDefinitionIndex < definition.SpawnerDefinition.SpawnDefinitions.Length)
			{
				baseValue = FixedFloat.FromIntValue(entityDefinition.SpawnerDefinition.SpawnCounts[SpawnedDefinitionIndex]);
			}
			break;
		case CardStatType.CommandPointGeneration:
			if (entityDefinition.CommandPointGeneratorDefinition != null)
			{
				// Inverts the rate into seconds per point. For example, 0.5 points per second
				// gives 2.
				baseValue = FixedFloat.One / entityDefinition.CommandPointGeneratorDefinition.CommandPointsPerSecond;
			}
			break;
		case CardStatType.Lifetime:
		{
			// The expression reduces to 1 / HealthDecayPercentage. For example, a decay of 0.1
			// gives 10. HealthDefinition is not null-checked for this type.
			FixedFloat value = entityDefinition.HealthDefinition.HealthDecayPercentage * entityDefinition.HealthDefinition.BaseHealth;
			baseValue = entityDefinition.HealthDefinition.BaseHealth / value;
			break;
		}
		case CardStatType.Radius:
			if (entityDefinition.DamageDefinition != null)
			{
				baseValue = entityDefinition.DamageDefinition.ImpactScale;
			}
			break;
		case CardStatType.BuffRange:
			if (entityDefinition.BuffPluginDefinition != null)
			{
				baseValue = entityDefinition.BuffPluginDefinition.RegionScale;
			}
			break;
		case CardStatType.BuffValue:
			if (entityDefinition.BuffPluginDefinition != null)
			{
				// Power is multiplied by 100 to display as a percentage, so 0.25 becomes 25.
				baseValue = entityDefinition.BuffPluginDefinition.Power * FixedFloat.FromIntValue(100);
			}
			break;
		case CardStatType.PayloadCount:
			if (entityDefinition.PayloadDefinition != null)
			{
				// A Wave impact counts as a single payload, and otherwise the count is the number
				// of payload targets. DamageDefinition must exist whenever PayloadDefinition does.
				if (entityDefinition.DamageDefinition.ImpactType == DamageDefinition.DamageImpactType.Wave)
				{
					baseValue = FixedFloat.One;
				}
				else
				{
					baseValue = FixedFloat.FromIntValue(entityDefinition.PayloadDefinition.PayloadTargets.Length);
				}
			}
			break;
		case CardStatType.AgroRange:
			if (entityDefinition.TargetingDefinition != null)
			{
				baseValue = entityDefinition.TargetingDefinition.AgroRange;
			}
			break;
		case CardStatType.StealthSpeed:
			if (entityDefinition.CamoDefinition != null)
			{
				baseValue = entityDefinition.CamoDefinition.CamoSpeed;
			}
			break;
		case CardStatType.DeathEffectDamage:
			if (entityDefinition.DeathDamageDefinition != null)
			{
				// Only DeathDamageDefinition is null-checked. The nested entity definition and its
				// DamageDefinition must also be present.
				baseValue = entityDefinition.DeathDamageDefinition.DeathDamageEntityDefinition.DamageDefinition.Damage;
			}
			break;
		case CardStatType.DeathEffectRadius:
			if (entityDefinition.DeathDamageDefinition != null)
			{
				baseValue = entityDefinition.DeathDamageDefinition.DeathDamageEntityDefinition.DamageDefinition.ImpactScale;
			}
			break;
		case CardStatType.DeathSpawnCount:
			if (entityDefinition.SpawnerDefinition != null)
			{
				// Only the first death-spawn count is reported.
				baseValue = FixedFloat.FromIntValue(entityDefinition.SpawnerDefinition.SpawnDeathCounts[0]);
			}
			break;
		case CardStatType.DebuffRange:
			if (entityDefinition.BuffPluginDefinition != null)
			{
				// The debuff cases read the same buff plugin fields as BuffRange and BuffValue.
				baseValue = entityDefinition.BuffPluginDefinition.RegionScale;
			}
			break;
		case CardStatType.DebuffValue:
			if (entityDefinition.BuffPluginDefinition != null)
			{
				baseValue = entityDefinition.BuffPluginDefinition.Power * FixedFloat.FromIntValue(100);
			}
			break;
		case CardStatType.SecondaryDamage:
			if (entityDefinition.SecondaryDamageDefinition != null)
			{
				baseValue = entityDefinition.SecondaryDamageDefinition.Damage;
			}
			break;
		case CardStatType.SecondaryDPS:
			// Read directly, with no component check, as in the DPS case.
			baseValue = entityDefinition.SecondaryBaseDPS;
			break;
		case CardStatType.SecondaryHitSpeed:
			if (entityDefinition.SecondaryShooterDefinition != null)
			{
				baseValue = entityDefinition.SecondaryShooterDefinition.TimeBetweenAttacks;
			}
			break;
		case CardStatType.SecondaryRange:
			if (entityDefinition.SecondaryShooterDefinition != null)
			{
				baseValue = entityDefinition.SecondaryShooterDefinition.Range;
			}
			break;
		case CardStatType.SecondaryRadius:
			if (entityDefinition.SecondaryDamageDefinition != null)
			{
				baseValue = entityDefinition.SecondaryDamageDefinition.ImpactScale;
			}
			break;
		case CardStatType.MaxAmmo:
			if (entityDefinition.LimitedAmmoDefinition != null)
			{
				baseValue = FixedFloat.FromIntValue(entityDefinition.LimitedAmmoDefinition.MaxAmmo);
			}
			break;
		}
		return baseValue;
	}
}
