/*
 * Loads tab attractor settings from the "TabAttractors" table into a dictionary keyed by name, one
 * row per LoadEntry call. Each row gives a tab, a priority and a removal delay. The lookup methods
 * answer by name and fall back to fixed defaults when the name has no entry: the Store tab, None
 * priority or zero delay.
 */
using System.Collections.Generic;

public class GameData_TabAttractors : GameData<GameData_TabAttractors>
{
    public struct AttractorStruct
    {
        public TabAttractorsSystem.Tab Tab;
        public TabAttractor_Base.Priority Priority;
        public FixedFloat RemovalDelay;
    }

    private Dictionary<string, AttractorStruct> _attractors = new Dictionary<string, AttractorStruct>();

    public GameData_TabAttractors()
    {
    }

    public override string TableId()
    {
        return "TabAttractors";
    }

    public override void Clear()
    {
        _attractors.Clear();
    }

    public override void LoadEntry()
    {
        string name = GetString("Name");
        AttractorStruct attractorStruct = new AttractorStruct();
        attractorStruct.Tab = GetEnum("Tab", TabAttractorsSystem.Tab.Store);
        attractorStruct.Priority = GetEnum("Priority", TabAttractor_Base.Priority.None);
        attractorStruct.RemovalDelay = GetFixedFloat("RemovalDelay");
        // Dictionary.Add throws ArgumentException on a repeated key, so each Name must appear only
        // once until Clear empties the dictionary.
        _attractors.Add(name, attractorStruct);
    }

    public TabAttractorsSystem.Tab GetTab(string attractorName)
    {
        TabAttractorsSystem.Tab result = TabAttractorsSystem.Tab.Store;
        // An unknown name keeps the default instead of throwing, which the plain indexer would do.
        if (_attractors.ContainsKey(attractorName))
            result = _attractors[attractorName].Tab;

        return result;
    }

    public TabAttractor_Base.Priority GetPriority(string attractorName)
    {
        TabAttractor_Base.Priority result = TabAttractor_Base.Priority.None;
        if (_attractors.ContainsKey(attractorName))
            result = _attractors[attractorName].Priority;

        return result;
    }

    public FixedFloat GetRemovalDelay(string attractorName)
    {
        FixedFloat result = FixedFloat.Zero;
        if (_attractors.ContainsKey(attractorName))
            result = _attractors[attractorName].RemovalDelay;

        return result;
    }
}
