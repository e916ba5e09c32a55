/// <summary>
/// A player's supplies and gold for the player info screen.
/// </summary>
public class GUIPlayerCurrency : UIMappings
{
    public const string MappingCategory = "PlayerCurrency";

    private enum Labels
    {
        Supplies,
        Premium,
    }

    private Player _player;

    public GUIPlayerCurrency()
    {
        AddLabels(typeof(Labels), GetLabel);
    }

    public static void RegisterUIMappings()
    {
        GUIPlayerCurrency mappings = new GUIPlayerCurrency();
        mappings.RegisterMappings(MappingCategory);
    }

    public void SetPlayer(Player player)
    {
        _player = player;
    }

    private string GetLabel(int id)
    {
        // No player or no currency object yields empty labels rather than zero.
        if (_player == null || _player.Currency == null)
        {
            return string.Empty;
        }

        switch ((Labels)id)
        {
        case Labels.Supplies:
            // Both amounts go through CommaDelimit; an id outside Labels falls through to an empty
            // string.
            return GUIString.CommaDelimit(_player.Currency.Supplies);
        case Labels.Premium:
            return GUIString.CommaDelimit(_player.Currency.Premium);
        }
        return string.Empty;
    }
}
