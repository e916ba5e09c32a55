/// <summary>
/// The cards needed for each upgrade of a card of one rarity: UpgradeLevels[0] copies take it from
/// level 1 to 2, UpgradeLevels[1] from 2 to 3, and so on, so its top level is
/// UpgradeLevels.Length + 1.
/// </summary>
public class RarityUpgradeDefinition
{
    private int[] _upgradeLevels;

    public int[] UpgradeLevels
    {
        get { return _upgradeLevels; }
    }

    public RarityUpgradeDefinition(int[] upgradeLevels)
    {
        _upgradeLevels = upgradeLevels;
    }
}
