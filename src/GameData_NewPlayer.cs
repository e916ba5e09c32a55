/// <summary>
/// What a new player starts with (data/NewPlayer.json, one entry): premium currency (gold),
/// supplies, rating and arena. Cards come from GameData_Cards (every card of arena 0).
/// </summary>
public class GameData_NewPlayer : GameData<GameData_NewPlayer>
{
    private int _premium;
    private int _supplies;
    private int _rating;
    private int _arena;

    public int Premium
    {
        get { return _premium; }
    }

    public int Supplies
    {
        get { return _supplies; }
    }

    public int Rating
    {
        get { return _rating; }
    }

    public int Arena
    {
        get { return _arena; }
    }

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
        _premium = 0;
        _supplies = 0;
        _rating = 0;
        _arena = 1;
    }

    public override void LoadEntry()
    {
        _premium = GetInt("Premium", 0);
        _supplies = GetInt("Supplies", 0);
        _rating = GetInt("Rating", 0);
        _arena = GetInt("Arena", 1);
    }
}
