/// <summary>
/// How a unit's damage and health grow with the level of its card.
/// </summary>
public class LevelPluginDefinition
{
    private FixedFloat _statIncreasePerLevel;

    /// <summary>
    /// Fraction of the base value added for every level above the first.
    /// </summary>
    public FixedFloat StatIncreasePerLevel
    {
        get { return _statIncreasePerLevel; }
        set { _statIncreasePerLevel = value; }
    }

    /// <summary>
    /// The factor applied to a base stat at a card level. Rarer cards count as further levels up
    /// (RarityDefinition.LevelOffset), so a level 1 rare card is as strong as a level 3 common one.
    /// With an increase of 0.1, a common card at level 4 gets 1.3 and a rare one at level 1 gets
    /// 1.2. A null rarity counts as common.
    /// </summary>
    public FixedFloat GetStatModifier(int level, RarityDefinition rarity)
    {
        int levelsAboveFirst = level - 1;
        if (rarity != null)
        {
            levelsAboveFirst += rarity.LevelOffset;
        }
        return FixedFloat.One + StatIncreasePerLevel * FixedFloat.FromIntValue(levelsAboveFirst);
    }
}
