using System.Collections.Generic;

/// <summary>
/// A card rarity. Every card of a rarity shares one definition (Get), which holds the rule of the
/// rarity: how many levels its cards start above a common card, and the copies each upgrade takes.
/// Rarer cards have fewer upgrades, so all rarities top out at the same strength.
/// </summary>
public class RarityDefinition
{
    /// <summary>
    /// In order from the most to the least common; sorting by rarity follows this order.
    /// </summary>
    public enum RarityType
    {
        Common,
        Rare,
        Epic,
        Legendary,
    }

    private static readonly Dictionary<RarityType, RarityDefinition> _sRarities = new Dictionary<RarityType, RarityDefinition>
    {
        { RarityType.Common, new RarityDefinition(RarityType.Common, 0, new int[] { 2, 4, 10, 20, 50, 100, 200, 400, 800, 1000, 2000, 5000 }) },
        { RarityType.Rare, new RarityDefinition(RarityType.Rare, 2, new int[] { 2, 4, 10, 20, 50, 100, 200, 400, 800, 1000 }) },
        { RarityType.Epic, new RarityDefinition(RarityType.Epic, 5, new int[] { 2, 4, 10, 20, 50, 100, 200 }) },
        { RarityType.Legendary, new RarityDefinition(RarityType.Legendary, 8, new int[] { 2, 4, 10, 20 }) },
    };

    private RarityType _rarity;
    private int _levelOffset;
    private RarityUpgradeDefinition _rarityUpgradeDefinition;

    public RarityType Rarity
    {
        get { return _rarity; }
    }

    /// <summary>
    /// Levels a card of this rarity counts above a common card of the same level.
    /// </summary>
    public int LevelOffset
    {
        get { return _levelOffset; }
    }

    public RarityUpgradeDefinition RarityUpgradeDefinition
    {
        get { return _rarityUpgradeDefinition; }
    }

    private RarityDefinition(RarityType rarity, int levelOffset, int[] upgradeLevels)
    {
        _rarity = rarity;
        _levelOffset = levelOffset;
        _rarityUpgradeDefinition = new RarityUpgradeDefinition(upgradeLevels);
    }

    public static RarityDefinition Get(RarityType rarity)
    {
        return _sRarities[rarity];
    }
}
