/// <summary>
/// What a player has bought, for the player info screen: the gold bought and whether they have
/// bought anything.
/// </summary>
public class GUIPlayerPurchaseData : UIMappings
{
    public const string MappingCategory = "PlayerPurchaseData";

    private enum Labels
    {
        PremiumPurchased,
    }

    private enum States
    {
        HasPurchased,
    }

    private Player _player;

    public GUIPlayerPurchaseData()
    {
        AddLabels(typeof(Labels), GetLabel);
        AddStates(typeof(States), GetBooleanStateTable<States>(), GetState);
    }

    public static void RegisterUIMappings()
    {
        GUIPlayerPurchaseData mappings = new GUIPlayerPurchaseData();
        mappings.RegisterMappings(MappingCategory);
    }

    /// <summary>
    /// The player is read at each label or state request, so later changes to its stats show
    /// without calling this again.
    /// </summary>
    public void SetPlayer(Player player)
    {
        _player = player;
    }

    private string GetLabel(int id)
    {
        // Without stats the label is empty, not 0.
        if (_player == null || _player.PlayerStats == null)
        {
            return string.Empty;
        }

        switch ((Labels)id)
        {
        case Labels.PremiumPurchased:
            return GUIString.CommaDelimit(_player.PlayerStats.PremiumPurchased);
        }
        return string.Empty;
    }

    private string GetState(int id)
    {
        switch ((States)id)
        {
        case States.HasPurchased:
            // Only a positive PremiumPurchased enables the state; a missing player or stats, zero,
            // or a negative value all read Disabled, and an unknown id gives an empty string.
            return (_player != null && _player.PlayerStats != null && _player.PlayerStats.PremiumPurchased > 0) ? GUIMapping.Enabled : GUIMapping.Disabled;
        }
        return string.Empty;
    }
}
