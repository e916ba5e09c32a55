using System.Collections.Generic;


/// <summary>
/// Switches units in a list to the other side, using a chosen selection method.
/// </summary>
public class EntitySideChanger
{
    public enum ChangerType
    {
        Random,
        FirstUnitsInList,
        LowestHP,
        LowestHPRatio,
        All,
    }
    /// <summary>
    /// Switches units in a given list to the other side. 
    /// </summary>
    /// <param name="units">The list of units received.</param>
    /// <param name="type">The type of switching method to use.</param>
    /// <param name="maxUnits">The max number of units to switch.</param>
    public static void SwitchUnits(List<Entity> units, ChangerType type, int maxUnits = 1)
    {
        // A zero count does nothing except for All, which ignores maxUnits. A negative count
        // always does nothing, even for All.
        if (maxUnits < 0 || maxUnits == 0 && type != ChangerType.All)
            return;

        List<Entity> targetUnits = new List<Entity>();
        foreach (Entity entity in units)
        {
            // Keeps only units that are present, targetable, deployed and whose definition allows
            // switching. The caller's list is never changed; later removals act on this copy.
            if (entity != null
                && entity.IsTargetable
                && entity.Deploy != null
                && entity.Deploy.Definition.CanSwitchSide)
            {
                targetUnits.Add(entity);
            }
        }

        // When fewer candidates pass the filter than maxUnits, every candidate is switched
        // whatever the type. An equal count falls to the selection methods, which then take them
        // all. So those methods always get at least maxUnits entries and never index past the
        // list.
        if (targetUnits.Count < maxUnits || type == ChangerType.All)
        {
            foreach (Entity entity in targetUnits)
            {
                BattleManager.Instance.CurrentGame.World.SwitchEntitySide(entity);
            }
        }
        else
        {
            switch (type)
            {
                case ChangerType.Random:
                    SwitchRandomUnits(targetUnits, maxUnits);
                    break;
                case ChangerType.FirstUnitsInList:
                    SwitchFirstUnitsInList(targetUnits, maxUnits);
                    break;
                case ChangerType.LowestHP:
                    SwitchLowestHPUnits(targetUnits, maxUnits);
                    break;
                case ChangerType.LowestHPRatio:
                    SwitchLowestHPRatioUnits(targetUnits, maxUnits);
                    break;
                // All is handled above, so no type reaches here in practice.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Selects random units to switch, removing each from the list.
    /// </summary>
    /// <param name="units">The list of units.</param>
    /// <param name="maxUnits">The number of units to switch.</param>
    private static void SwitchRandomUnits(List<Entity> units, int maxUnits)
    {
        int index;
        for (int i = 0; i < maxUnits; i++)
        {
            index = UnityEngine.Random.Range(0, units.Count);
            BattleManager.Instance.CurrentGame.World.SwitchEntitySide(units[index]);
            // Removing the pick stops the same unit from being switched twice. Range with int
            // bounds excludes the upper bound, so the index stays valid as the list shrinks.
            units.RemoveAt(index);
        }
    }

    /// <summary>
    /// Switches as many units as needed from the beginning of the list.
    /// </summary>
    /// <param name="units">The list of units.</param>
    /// <param name="maxUnits">The number of units to switch.</param>
    private static void SwitchFirstUnitsInList(List<Entity> units, int maxUnits)
    {
        for (int i = 0; i < maxUnits; i++)
        {
            BattleManager.Instance.CurrentGame.World.SwitchEntitySide(units[i]);
        }
    }

    /// <summary>
    /// Switches the desired amount of entities with the lowest health.
    /// </summary>
    /// <param name="units">The list of units.</param>
    /// <param name="maxUnits">The number of units to switch.</param>
    private static void SwitchLowestHPUnits(List<Entity> units, int maxUnits)
    {
        Entity weakest = null;
        for (int j = 0; j < maxUnits; j++)
        {
            // Each pass rescans the remaining units, costing about maxUnits × count. On equal
            // health the unit earlier in the list wins, because the test is strictly less-than.
            weakest = units[0];
            for (int i = 1; i < units.Count; i++)
            {
                if (units[i].Health.CurrentHealth < weakest.Health.CurrentHealth)
                    weakest = units[i];
            }
            BattleManager.Instance.CurrentGame.World.SwitchEntitySide(weakest);
            // Remove drops the first matching reference, which is the picked unit, so the next
            // pass finds the next weakest.
            units.Remove(weakest);
        }
    }

    /// <summary>
    /// Switches the desired amount of entities with the lowest health ratio.
    /// </summary>
    /// <param name="units">The list of units.</param>
    /// <param name="maxUnits">The number of units to switch.</param>
    private static void SwitchLowestHPRatioUnits(List<Entity> units, int maxUnits)
    {
        Entity weakest = null;
        for (int j = 0; j < maxUnits; j++)
        {
            weakest = units[0];
            for (int i = 1; i < units.Count; i++)
            {
                // Same selection as LowestHP, but compares CurrentHealthScale, so a unit at 10 of
                // 100 ranks below one at 20 of 40.
                if (units[i].Health.CurrentHealthScale < weakest.Health.CurrentHealthScale)
                    weakest = units[i];
            }
            BattleManager.Instance.CurrentGame.World.SwitchEntitySide(weakest);
            units.Remove(weakest);
        }
    }
}
