/// <summary>
/// A card held by a player (or shown to one): which card it is, how many copies are held and the
/// level it has been upgraded to. A card with no copies starts at level 0, meaning not collected;
/// one with copies starts at level 1.
/// </summary>
public class Card
{
    private string _id;
    private int _level;
    private int _numberOfCards;

    public Card(string id, int numberOfCards)
    {
        _id = id;
        NumberOfCards = numberOfCards;
        Level = (numberOfCards > 0) ? 1 : 0;
    }

    public string Id
    {
        get { return _id; }
    }

    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public int NumberOfCards
    {
        get { return _numberOfCards; }
        set { _numberOfCards = value; }
    }

    /// <summary>
    /// The card's entry in the cards table (the same object for every Card of that id), or null
    /// for an unknown id.
    /// </summary>
    public EntityDefinition CardDefinition
    {
        get { return GameData<GameData_Cards>.Instance.GetCard(Id); }
    }

    /// <summary>
    /// Copies needed to upgrade from the current level, or 0 when the card is not collected, has
    /// no rarity or is at its top level.
    /// </summary>
    public int CardsRequiredForUpgrade
    {
        get
        {
            int required = 0;
            EntityDefinition definition = CardDefinition;
            if (Level >= 1 && definition != null && definition.RarityDefinition != null)
            {
                int[] upgradeLevels = definition.RarityDefinition.RarityUpgradeDefinition.UpgradeLevels;
                if (Level <= upgradeLevels.Length)
                {
                    required = upgradeLevels[Level - 1];
                }
            }
            return required;
        }
    }

    /// <summary>
    /// True when enough copies are held for the next upgrade.
    /// </summary>
    public bool CanUpgrade
    {
        get
        {
            int required = CardsRequiredForUpgrade;
            return required > 0 && NumberOfCards >= required;
        }
    }
}
