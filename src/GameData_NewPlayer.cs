/// <summary>
/// What a new player starts with (data/NewPlayer.json, one entry): premium currency (gold),
/// supplies, rating and arena. Cards come from GameData_Cards (every card of arena 0).
/// </summary>
public class GameData_NewPlayer : GameData<GameData_NewPlayer>
{
    public int Premium { get; private set; }

    public int Supplies { get; private set; }

    public int Rating { get; private set; }

    public int Arena { get; private set; }

    public GameData_NewPlayer()
    {
        Clear();
    }

    public override string TableId()
    {
        return "NewPlayer";
    }

    public override void Clear()
    {
        Premium = 0;
        Supplies = 0;
        Rating = 0;
        Arena = 1;
    }

    public override void LoadEntry()
    {
        Premium = GetInt("Premium", 0);
        Supplies = GetInt("Supplies", 0);
        Rating = GetInt("Rating", 0);
        Arena = GetInt("Arena", 1);
    }
}
