/// <summary>
/// One line of the opened crate's reward in the reveal: supplies or copies of a card. For a card,
/// the Card object is the card as the card screens show it.
/// </summary>
public class GUICrateReward : UIMappings
{
    public const string MappingCategory = "CrateReward";

    /// <summary>
    /// These string ids are generated once when the class loads and reused for every lookup.
    /// </summary>
    private static readonly int _sCardNames = StringUID.GenerateUID("CardNames");
    private static readonly int _sSupplies = StringUID.GenerateUID("CrateReward_Supplies");
    private static readonly int _sQuantity = StringUID.GenerateUID("CrateReward_Quantity");

    private CrateReward _reward = null;
    /// <summary>
    /// One GUICard is reused for every reward; SetCrateReward repoints it, so any entry handed out
    /// earlier now shows the new card.
    /// </summary>
    private GUICard _card = new GUICard();

    enum Labels
    {
        Name,
        Quantity,
    }

    enum RewardStates
    {
        RewardType,
    }

    enum Objects
    {
        Card,
    }

    public GUICrateReward()
    {
        AddLabels(typeof(Labels), GetLabel, null);
        // The state table holds one row, for RewardType, listing the two strings GetRewardState
        // returns.
        AddStates(typeof(RewardStates), new string[][] { new string[] { "Supplies", "Card" } }, GetRewardState);
        AddObjects(typeof(Objects), GetRewardObject);
    }

    public static void RegisterUIMappings()
    {
        GUICrateReward mappings = new GUICrateReward();
        mappings.RegisterMappings(MappingCategory);
    }

    public void SetCrateReward(CrateReward reward)
    {
        _reward = reward;
        // A null reward also clears the card, so the reused GUICard does not keep showing the
        // previous one.
        _card.Card = (null != reward) ? reward.Card : null;
    }

    private string GetLabel(int label)
    {
        string returnString = string.Empty;
        // With no reward set, both labels are empty.
        if (null == _reward)
        {
            return returnString;
        }

        switch ((Labels)label)
        {
            case Labels.Name:
                if (null != _reward.Card)
                {
                    // Card names come from the CardNames table, keyed by an id generated from the
                    // card's Id string.
                    returnString = Singleton<LocalisationManager>.Instance.GetTable(_sCardNames).GetString(StringUID.GenerateUID(_reward.Card.Id));
                }
                else
                {
                    returnString = GUIString.GetString(_sSupplies);
                }
                break;

            case Labels.Quantity:
                {
                    // A card reward shows its number of copies and a supplies reward its supply
                    // amount, e.g. 1500 supplies go through CommaDelimit and then into the
                    // quantity format string.
                    int quantity = (null != _reward.Card) ? _reward.Card.NumberOfCards : _reward.Supplies;
                    returnString = GUIString.FormatString(_sQuantity, GUIString.CommaDelimit(quantity));
                }
                break;
        }

        return returnString;
    }

    private string GetRewardState(int state)
    {
        string returnString = string.Empty;

        switch ((RewardStates)state)
        {
            case RewardStates.RewardType:
                if (null != _reward)
                {
                    // A reward with no card counts as supplies; with no reward the state is an
                    // empty string, which is neither listed state.
                    returnString = (null != _reward.Card) ? "Card" : "Supplies";
                }
                break;
        }

        return returnString;
    }

    private UIObjectInterface GetRewardObject(int list, int index)
    {
        UIObjectInterface entry = null;

        switch ((Objects)list)
        {
            case Objects.Card:
                // The Card object has only index 0, and only for card rewards; supplies rewards
                // and other indexes give null.
                if (index == 0 && null != _reward && null != _reward.Card)
                {
                    entry = _card;
                }
                break;
        }

        return entry;
    }
}
