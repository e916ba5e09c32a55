/// <summary>
/// Base for one kind of tab notification: a subclass constructor calls Init with a key that loads
/// its tab, priority and removal delay from game data and binds the default player. Register
/// reports whether the condition holds now, and Remove clears it.
/// </summary>
public abstract class TabAttractor_Base {
    public enum Priority {
        None = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }

    public TabAttractorsSystem.Tab Tab;
    public Priority TabPriority;
    public FixedFloat TimeInTabBeforeRemovingAttractor;
    protected Player _player;
    protected string _name;
    public string Name { get { return _name; } }

    protected TabAttractor_Base() { }

    /// <summary>
    /// Returning false by default means a subclass without an override is never added to a tab
    /// list.
    /// </summary>
    public virtual bool Register() {
        return false;
    }

    public virtual void Remove() { }

    protected void Init(string name) {
        _name = name;
        Tab = GameData<GameData_TabAttractors>.Instance.GetTab(_name);
        TabPriority = GameData<GameData_TabAttractors>.Instance.GetPriority(_name);
        TimeInTabBeforeRemovingAttractor = GameData<GameData_TabAttractors>.Instance.GetRemovalDelay(_name);
        _player = Singleton<PlayerManager>.Instance.DefaultPlayer;
    }
}
