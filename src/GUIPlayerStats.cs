/// <summary>
/// A player's play statistics for the player info screen.
/// </summary>
public class GUIPlayerStats : UIMappings
{
    public const string MappingCategory = "PlayerStats";

    private enum Labels
    {
        TimePlayed,
        DaysPlayed,
    }

    private Player _player;

    public GUIPlayerStats()
    {
        AddLabels(typeof(Labels), GetLabel);
    }

    public static void RegisterUIMappings()
    {
        GUIPlayerStats mappings = new GUIPlayerStats();
        mappings.RegisterMappings(MappingCategory);
    }

    public void SetPlayer(Player player)
    {
        _player = player;
    }

    private string GetLabel(int id)
    {
        // No player or no stats gives empty labels.
        if (_player == null || _player.PlayerStats == null)
        {
            return string.Empty;
        }

        switch ((Labels)id)
        {
        case Labels.TimePlayed:
            // Minutes are widened to long before multiplying by 60 to get seconds, so large totals
            // stay in range; e.g. 90 minutes passes 5400.
            return GUIString.GetFormattedTime((long)_player.PlayerStats.TotalMinutes * 60);
        case Labels.DaysPlayed:
            return GUIString.CommaDelimit(_player.PlayerStats.TotalUniqueDaysPlayed);
        }
        return string.Empty;
    }
}
