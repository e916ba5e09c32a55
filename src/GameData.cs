/// <summary>
/// Base of the data tables: one instance per table class (Instance), filled from
/// data/&lt;TableId&gt;.json by GameDataManager.LoadAll. Subclasses override TableId, Clear and
/// LoadEntry.
/// </summary>
public abstract class GameData<T> : GameDataLoader where T : GameData<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
