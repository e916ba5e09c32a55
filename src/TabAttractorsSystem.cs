// This system checks the status of the conditions that trigger new content panels or the 
// actions that reduce them until they are dissolved, to then recalculate the notifications

using System.Collections.Generic;

public class TabAttractorsSystem : Singleton<TabAttractorsSystem> {
    public enum Tab {
        Store,
        Units,
        Alliance
    }

    /// <summary>
    /// Holds one list per Tab value and is built by Init, which must run before any refresh or
    /// query because those methods index or iterate this dictionary.
    /// </summary>
    private Dictionary<Tab, List<TabAttractor_Base>> _attractors;
    /// <summary>
    /// Scratch list reused by CheckAttractorDelays and cleared at the start of each call.
    /// </summary>
    private List<TabAttractor_Base> _attractorsToRemove = new List<TabAttractor_Base>();

    public void RefreshTabAttractors() {
        // Each refresh starts from empty lists and rebuilds them from the current conditions, so
        // an attractor whose condition no longer holds drops out.
        ClearAttractorsList();

        // These three are evaluated only once the tutorial is complete; the three below are
        // checked on every refresh.
        if(Singleton<TutorialManager>.Instance.TutorialComplete) {
            RegisterAttractor<TabAttractor_SundayDoubleUnits>();
            RegisterAttractor<TabAttractor_TheaterPromo>();
            RegisterAttractor<TabAttractor_NewStoreItems>();
        }

        RegisterAttractor<TabAttractor_NewUnitReleased>();
        RegisterAttractor<TabAttractor_NewUnitUnlocked>();

        RegisterAttractor<TabAttractor_UnitsPromotion>();
    }

    /// <summary>
    /// Builds a fresh instance, whose constructor loads its settings, and keeps it only if Register
    /// reports that its condition holds.
    /// </summary>
    private void RegisterAttractor<T>() where T : TabAttractor_Base, new() {
        T attractor = new T();

        if(attractor.Register())
            AddAttractorToList(attractor);
    }

    public override void Init() {
        base.Init();

        if(_attractors == null) {
            _attractors = new Dictionary<Tab, List<TabAttractor_Base>>();
        }

        _attractors.Clear();

        // Casting the index back to Tab relies on the enum's default values 0, 1 and 2, so Store,
        // Units and Alliance each get an empty list.
        for(int i = 0; i < System.Enum.GetNames(typeof(Tab)).Length; i++) {
            _attractors.Add((Tab) i, new List<TabAttractor_Base>());
        }
    }

    public override void Shutdown() {
        base.Shutdown();
    }

    private void ClearAttractorsList() {
        foreach(KeyValuePair<Tab, List<TabAttractor_Base>> pair in _attractors) {
            pair.Value.Clear();
        }
    }

    private void AddAttractorToList(TabAttractor_Base attractor) {
        // Contains compares references because TabAttractor_Base does not override Equals, so it
        // only blocks adding the same instance twice.
        if(!_attractors[attractor.Tab].Contains(attractor))
            _attractors[attractor.Tab].Add(attractor);
    }

    /// <summary>
    /// Returns the largest priority among the tab's attractors, or None for an empty list; for
    /// example, Low and High give High.
    /// </summary>
    public TabAttractor_Base.Priority GetHighestPriorityForTab(Tab tab) {
        TabAttractor_Base.Priority priority = TabAttractor_Base.Priority.None;
        foreach(TabAttractor_Base attractor in _attractors[tab]) {
            if(attractor.TabPriority > priority)
                priority = attractor.TabPriority;
        }
        return priority;
    }

    /// <summary>
    /// This is the live list rather than a copy, so callers see it change on the next refresh.
    /// </summary>
    public List<TabAttractor_Base> GetAttractorsListForTab(Tab tab) {
        return _attractors[tab];
    }

    public void CheckAttractorDelays(Tab tab, float elapsedTime) {
        _attractorsToRemove.Clear();

        foreach(TabAttractor_Base attractor in _attractors[tab]) {
            // The comparison is strict: with a delay of 5, an elapsed time of 5 keeps the
            // attractor and 6 removes it.
            if(elapsedTime > (float)attractor.TimeInTabBeforeRemovingAttractor)
                _attractorsToRemove.Add(attractor);
        }

        // Remove runs in a second loop, outside the enumeration of the tab list. It does not take
        // the attractor out of _attractors, which only ClearAttractorsList and Init empty.
        foreach (TabAttractor_Base attractor in _attractorsToRemove) {
            attractor.Remove();
        }
    }
}
