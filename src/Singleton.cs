/// <summary>
/// Base of the game's managers: one instance per type, created on first use of Instance. Init and
/// Shutdown are called by whoever starts and stops the manager (the game's boot); Shutdown drops
/// the instance, so the next use of Instance makes a fresh one.
/// </summary>
public class Singleton<T> where T : class, new()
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

    public virtual void Init()
    {
    }

    public virtual void Shutdown()
    {
        if (ReferenceEquals(_instance, this))
        {
            _instance = null;
        }
    }
}
