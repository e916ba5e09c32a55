// Stand-in for the battle simulation world (the world, its entities and their parts). The real
// simulation (movement, targeting, combat) is not rebuilt: this holds the entity data that the
// game code reads, settable so a run can place and change units, and does the few world calls the
// code makes (spawn, switch side, look up by id).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The entities of one battle.
/// </summary>
public class World
{
    private List<Entity> _entities = new List<Entity>();
    private int _nextEntityId = 1;

    /// <summary>
    /// Every entity spawned in this world, dead ones included, in spawn order.
    /// </summary>
    public List<Entity> Entities
    {
        get { return _entities; }
    }

    /// <summary>
    /// Creates a unit from its definition: a part for each sub-definition the definition has, health
    /// scaled by the card level, and a game object carrying the unit's GUIDisplay and GUITaunt.
    /// </summary>
    public Entity SpawnEntity(EntityDefinition definition, int side, int owner, int level, FixedVector2 position, FixedFloat rotation)
    {
        Entity entity = new Entity(_nextEntityId++);
        entity.Definition = definition;
        entity.Side = side;
        entity.Owner = new Owner { Player = owner };
        entity.LevelPlugin = new LevelPlugin { Level = level };

        if (definition.HealthDefinition != null)
        {
            FixedFloat maxHealth = definition.HealthDefinition.BaseHealth;
            if (definition.LevelPluginDefinition != null)
            {
                maxHealth = maxHealth * definition.LevelPluginDefinition.GetStatModifier(level, definition.RarityDefinition);
            }
            entity.Health = new Health { MaxHealth = maxHealth, CurrentHealth = maxHealth };
        }
        if (definition.DeployDefinition != null)
        {
            // A unit with a deploy time starts deploying; the run advances or finishes it.
            bool deployed = definition.DeployDefinition.DeployTime <= FixedFloat.Zero;
            entity.Deploy = new Deploy
            {
                Definition = definition.DeployDefinition,
                IsDeployed = deployed,
                IsDeployVisible = !deployed,
                TimeLeftScale = deployed ? FixedFloat.Zero : FixedFloat.One
            };
        }
        if (definition.TowerDefinition != null)
        {
            entity.Tower = new Tower { Definition = definition.TowerDefinition };
        }
        if (definition.CamoDefinition != null)
        {
            entity.Camo = new Camo { IsCamoEnabled = true };
        }
        if (definition.CommandPointGeneratorDefinition != null)
        {
            entity.CommandPointGenerator = new CommandPointGenerator();
        }
        if (definition.LimitedAmmoDefinition != null)
        {
            entity.LimitedAmmo = new LimitedAmmo();
            entity.LimitedAmmo.Definition = definition.LimitedAmmoDefinition;
            entity.LimitedAmmo.InitialiseAmmos();
        }

        entity.GameObject = new GameObject(definition.Id ?? ("Entity" + entity.Id));
        GUIDisplay display = entity.GameObject.AddComponent<GUIDisplay>();
        display.entity = entity;
        GUITaunt taunt = entity.GameObject.AddComponent<GUITaunt>();
        taunt.entity = entity;
        entity.GUIDisplay = display;

        _entities.Add(entity);
        return entity;
    }

    /// <summary>
    /// Moves the entity to the other of the two sides (0 and 1); its owner stays the player who
    /// played it.
    /// </summary>
    public void SwitchEntitySide(Entity entity)
    {
        entity.Side = 1 - entity.Side;
    }

    /// <summary>
    /// The entity with this id, or null when this world has none.
    /// </summary>
    public Entity GetEntity(int id)
    {
        for (int i = 0; i < _entities.Count; i++)
        {
            if (_entities[i].Id == id)
            {
                return _entities[i];
            }
        }
        return null;
    }
}

/// <summary>
/// A unit of the battle with the parts the game code reads. A part is null when the unit has none.
/// </summary>
public class Entity
{
    public Entity(int id)
    {
        Id = id;
        IsAlive = true;
        IsTargetable = true;
    }

    public int Id { get; private set; }
    public EntityDefinition Definition { get; set; }
    public int Side { get; set; }
    public bool IsAlive { get; set; }
    public bool IsTargetable { get; set; }
    public GameObject GameObject { get; set; }

    public Health Health { get; set; }
    public Deploy Deploy { get; set; }
    public Camo Camo { get; set; }
    public Tower Tower { get; set; }
    public Owner Owner { get; set; }
    public LevelPlugin LevelPlugin { get; set; }
    public CommandPointGenerator CommandPointGenerator { get; set; }
    public Fortify Fortify { get; set; }
    public LimitedAmmo LimitedAmmo { get; set; }
    public GUIDisplay GUIDisplay { get; set; }

    /// <summary>
    /// Currently hidden by camouflage.
    /// </summary>
    public bool HasCamo
    {
        get { return Camo != null && Camo.IsCamoEnabled; }
    }

    public bool IsMaxHealth
    {
        get { return Health == null || Health.CurrentHealth >= Health.MaxHealth; }
    }
}

public class Health
{
    public FixedFloat CurrentHealth { get; set; }
    public FixedFloat MaxHealth { get; set; }

    /// <summary>
    /// The fortification entity protecting this unit, or null.
    /// </summary>
    public Entity Fortification { get; set; }

    /// <summary>
    /// Current health as a fraction of the maximum (0 when the maximum is 0).
    /// </summary>
    public FixedFloat CurrentHealthScale
    {
        get { return MaxHealth > FixedFloat.Zero ? CurrentHealth / MaxHealth : FixedFloat.Zero; }
    }
}

public class Deploy
{
    public DeployDefinition Definition { get; set; }
    public bool IsDeployed { get; set; }
    public bool IsDeployVisible { get; set; }

    /// <summary>
    /// Fraction of the deploy time still to go (1 at the start, 0 when deployed).
    /// </summary>
    public FixedFloat TimeLeftScale { get; set; }
}

public class Camo
{
    public bool IsCamoEnabled { get; set; }
    public bool CamoReveal { get; set; }
}

public class Tower
{
    public TowerDefinition Definition { get; set; }
}

public class Owner
{
    /// <summary>
    /// Index of the owning player in the battle (0 or 1).
    /// </summary>
    public int Player { get; set; }
}

public class LevelPlugin
{
    public int Level { get; set; }
}

public class CommandPointGenerator
{
    public bool CommandPointsTriggered { get; set; }
}

/// <summary>
/// Marks an entity that is itself a fortification of another unit.
/// </summary>
public class Fortify
{
}
