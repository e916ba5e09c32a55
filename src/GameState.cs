using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Defines a generic leaf state, unfortunately Unity consumes all... whatever.
/// </summary>
public class GameState
{
	// The current global game state
	static GameState _current = null;

    // A collection of states used to switch between functionality, UI etc.
    static List<GameState> States = new List<GameState>();

	public virtual void Activate()
	{ }

	public virtual void Deactivate()
	{ }

	public virtual void Update(float elapsedTime)
	{ }

    /// <summary>
    /// Return the singleton instance T of the state. We iterate the list
    /// for now, for more states that would no longer be wise, e.g.
    /// change to a dict etc. We could add a lambda that converts from type to string... avoids reflection too,
    /// tho lazy and laziness lets me go faster than the premature optimisation police
    /// so meh.
    /// </summary>
    public static T Instance<T>() where T : GameState
    {
        // Returns the first registered state assignable to T, so a base type matches a derived
        // state registered before it.
        foreach (var state in States)
        {
            if (state is T)
            {
                return (state as T);
            }
        }
        Debug.Log("Failed to find state " + typeof(T).Name);
        // Null when T was never registered; Switch then leaves no current state.
        return null;
    }

    // Register a state with this state mgr
    public static void Register<T>() where T : GameState, new()
    {
        // Each call adds a new instance; registering the same type twice leaves the later one
        // unreachable by Instance.
        States.Add(new T());
    }

	public static void Shutdown() 
    {
		if(_current != null) 
        {
			_current.Deactivate();
            _current = null;
		}
	}

    public static void Switch<T>() where T : GameState
    {
        // Switching to the active state does nothing, so Activate is not called twice.
        if (_current != Instance<T>())
        {
            if (_current != null)
            {
                _current.Deactivate();
                _current = null;
            }
            // The old state is fully deactivated before the new one activates.
            _current = Instance<T>();
            if (_current != null)
            {
                _current.Activate();
            }
        }
    }
	public static GameState Current {
		get {
			return _current;
		}
	}
}

public class GameState_UITesting : GameState
{
    public override void Activate()
    {
        base.Activate();
        // Ok, turn on test UI
        GUIHelper.SetUIVisible("MainUIBacking", true);
        GUIHelper.SetUIVisible("Battalion", true);
        GUIHelper.SetUIVisible("NavigationBar", true);
        GUIHelper.SetUIVisible("StatusBar", true);
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
}
