using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Base of every screen: it maps enum names to labels, values, states, sprites, functions and
/// object lists that the UI reads and writes by name. RegisterMappings(category) records a
/// screen's instance and mapping names under its category, and Resolve finds a screen from a path
/// "Category/Object[index].Name". Screens whose instances share one table (GetMappingCache /
/// SetMappingsFromCache) use instance callbacks, which get the reading instance's InstanceObject.
/// </summary>
public class UIMappings : UIObjectInterface
{
    /// <summary>
    /// The allowed values of a boolean state.
    /// </summary>
    public static readonly string[] BooleanStates = new string[] { GUIMapping.Disabled, GUIMapping.Enabled };

    // An object list that gives no count value is counted up to its first null, at most this far.
    private const int MaxObjectCount = 1000;

    private static readonly List<string> _categories = new List<string>();
    private static readonly Dictionary<string, UIMappings> _registered = new Dictionary<string, UIMappings>();
    private static readonly Dictionary<string, string[]> _registeredNames = new Dictionary<string, string[]>();

    private UIStringMapping _labels = new UIStringMapping("label");
    private UIValueMapping _values = new UIValueMapping();
    private UIStringMapping _states = new UIStringMapping("state");
    private UIStringMapping _sprites = new UIStringMapping("sprite");
    private UIFunctionMapping _functions = new UIFunctionMapping();
    private UIObjectMapping _objects = new UIObjectMapping();
    private object _instanceObject;

    /// <summary>
    /// What the instance callbacks are given, e.g. the popup or display this screen shows.
    /// </summary>
    public object InstanceObject
    {
        get { return _instanceObject; }
        set { _instanceObject = value; }
    }

    /// <summary>
    /// One BooleanStates row per value of the enum T.
    /// </summary>
    public static string[][] GetBooleanStateTable<T>()
    {
        string[][] table = new string[Enum.GetNames(typeof(T)).Length][];
        for (int i = 0; i < table.Length; i++)
        {
            table[i] = BooleanStates;
        }
        return table;
    }

    #region Adding mappings

    public void AddLabels(Type labels, UIStringMapping.Callback getter, UIStringMapping.SetStringCallback setter = null)
    {
        _labels.Add(labels, getter, null, setter, null, null);
    }

    public void AddLabels(Type labels, UIStringMapping.InstanceCallback getter, UIStringMapping.InstanceSetStringCallback setter)
    {
        _labels.Add(labels, null, getter, null, setter, null);
    }

    public void AddValues(Type values, UIValueMapping.Callback getter, UIValueMapping.SetCallback setter = null)
    {
        _values.Add(values, getter, null, setter, null);
    }

    public void AddValues(Type values, UIValueMapping.InstanceCallback getter, UIValueMapping.InstanceSetCallback setter)
    {
        _values.Add(values, null, getter, null, setter);
    }

    /// <summary>
    /// allowedStates holds one row of allowed values per enum value, in enum order.
    /// </summary>
    public void AddStates(Type states, string[][] allowedStates, UIStringMapping.Callback getter)
    {
        _states.Add(states, getter, null, null, null, allowedStates);
    }

    /// <summary>
    /// Every state of the enum takes the same allowed values.
    /// </summary>
    public void AddStates(Type states, string[] allowedStates, UIStringMapping.Callback getter)
    {
        string[][] table = new string[Enum.GetNames(states).Length][];
        for (int i = 0; i < table.Length; i++)
        {
            table[i] = allowedStates;
        }
        _states.Add(states, getter, null, null, null, table);
    }

    public void AddStates(Type states, string[][] allowedStates, UIStringMapping.InstanceCallback getter)
    {
        _states.Add(states, null, getter, null, null, allowedStates);
    }

    public void AddSprites(Type sprites, UIStringMapping.Callback getter)
    {
        _sprites.Add(sprites, getter, null, null, null, null);
    }

    public void AddFunctions(Type functions, UIFunctionMapping.Callback function)
    {
        _functions.Add(functions, function);
    }

    public void AddObjects(Type objects, UIObjectMapping.Callback getter)
    {
        _objects.Add(objects, getter, null);
    }

    public void AddObjects(Type objects, UIObjectMapping.InstanceCallback getter)
    {
        _objects.Add(objects, null, getter);
    }

    /// <summary>
    /// Hands out this instance's tables, so that later instances of the same screen can share them.
    /// </summary>
    public void GetMappingCache(out UIStringMapping stringMappings, out UIValueMapping valueMappings, out UIStringMapping stateMappings, out UIStringMapping spriteMappings, out UIFunctionMapping functionMappings, out UIObjectMapping objectMappings)
    {
        stringMappings = _labels;
        valueMappings = _values;
        stateMappings = _states;
        spriteMappings = _sprites;
        functionMappings = _functions;
        objectMappings = _objects;
    }

    /// <summary>
    /// Uses tables handed out by GetMappingCache (shared, not copied).
    /// </summary>
    public void SetMappingsFromCache(UIStringMapping stringMappings, UIValueMapping valueMappings, UIStringMapping stateMappings, UIStringMapping spriteMappings, UIFunctionMapping functionMappings, UIObjectMapping objectMappings)
    {
        _labels = stringMappings;
        _values = valueMappings;
        _states = stateMappings;
        _sprites = spriteMappings;
        _functions = functionMappings;
        _objects = objectMappings;
    }

    #endregion

    #region Registry

    /// <summary>
    /// Records this instance as the category's screen, with its mapping names. Registering a
    /// category again replaces the earlier instance.
    /// </summary>
    public void RegisterMappings(string category)
    {
        if (!_registered.ContainsKey(category))
        {
            _categories.Add(category);
        }
        _registered[category] = this;
        _registeredNames[category] = GetMappingNames();
    }

    public static string[] GetRegisteredCategories()
    {
        return _categories.ToArray();
    }

    public static UIMappings GetRegistered(string category)
    {
        UIMappings mappings;
        if (category == null || !_registered.TryGetValue(category, out mappings))
        {
            throw new KeyNotFoundException("No UI mappings category '" + category + "'");
        }
        return mappings;
    }

    /// <summary>
    /// The mapping names recorded when the category registered, as "kind Name" (kind is label,
    /// value, state, sprite, function or object).
    /// </summary>
    public static string[] GetMappingNames(string category)
    {
        GetRegistered(category);
        return (string[])_registeredNames[category].Clone();
    }

    /// <summary>
    /// Finds the screen a path names and the mapping name at its end. The path is a category,
    /// then any object steps "Object[index]" (index 0 when left out), then the mapping name, all
    /// separated by '/' or '.', e.g. "PlayerInfoManager/LocalPlayer[0].Name" or "Hints.LoadingTip".
    /// The category's screen is the static Instance of its class when that is set, otherwise the
    /// registered instance.
    /// </summary>
    public static UIMappings Resolve(string path, out string mappingName)
    {
        string[] parts = (path == null ? string.Empty : path).Split('/', '.');
        if (parts.Length < 2 || Array.IndexOf(parts, string.Empty) >= 0)
        {
            throw new ArgumentException("Bad path '" + path + "': expected Category[/Object[index]].Name");
        }

        UIMappings registered = GetRegistered(parts[0]);
        UIMappings current = GetStaticInstance(registered.GetType());
        if (current == null)
        {
            current = registered;
        }

        for (int i = 1; i < parts.Length - 1; i++)
        {
            string step = parts[i];
            int index = 0;
            int open = step.IndexOf('[');
            if (open >= 0)
            {
                if (!step.EndsWith("]") || !int.TryParse(step.Substring(open + 1, step.Length - open - 2), out index))
                {
                    throw new ArgumentException("Bad object step '" + step + "' in path '" + path + "'");
                }
                step = step.Substring(0, open);
            }

            UIObjectInterface next = current.GetObject(step, index);
            if (next == null)
            {
                throw new KeyNotFoundException("Object '" + step + "[" + index + "]' of path '" + path + "' is empty");
            }
            current = next as UIMappings;
            if (current == null)
            {
                throw new InvalidOperationException("Object '" + step + "[" + index + "]' of path '" + path + "' has no mappings");
            }
        }

        mappingName = parts[parts.Length - 1];
        return current;
    }

    private static UIMappings GetStaticInstance(Type type)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        FieldInfo field = type.GetField("Instance", flags);
        if (field != null)
        {
            return field.GetValue(null) as UIMappings;
        }
        PropertyInfo property = type.GetProperty("Instance", flags);
        if (property != null && property.GetIndexParameters().Length == 0)
        {
            return property.GetValue(null) as UIMappings;
        }
        return null;
    }

    #endregion

    #region Reads and writes by name

    public string GetLabel(string name)
    {
        return _labels.Get(name, InstanceObject);
    }

    public void SetLabel(string name, string text)
    {
        _labels.Set(name, InstanceObject, text);
    }

    public float GetValue(string name)
    {
        return _values.Get(name, InstanceObject);
    }

    public void SetValue(string name, float value)
    {
        _values.Set(name, InstanceObject, value);
    }

    /// <summary>
    /// The state's current value: one of its allowed values, or empty for no state.
    /// </summary>
    public string GetState(string name)
    {
        return _states.Get(name, InstanceObject);
    }

    public string GetSprite(string name)
    {
        return _sprites.Get(name, InstanceObject);
    }

    public void CallFunction(string name)
    {
        _functions.Call(name);
    }

    /// <summary>
    /// The entry at index of the object list; null when there is none.
    /// </summary>
    public UIObjectInterface GetObject(string name, int index)
    {
        return _objects.Get(name, InstanceObject, index);
    }

    /// <summary>
    /// The length of an object list: the value mapping of the same name when the screen gives one
    /// (entries within it can still be empty), otherwise the index of the first empty entry. A
    /// list that answers every index with the same object counts as one.
    /// </summary>
    public int GetObjectCount(string name)
    {
        if (!_objects.Contains(name))
        {
            throw new KeyNotFoundException("No object named '" + name + "'");
        }
        if (_values.Contains(name))
        {
            return (int)GetValue(name);
        }

        UIObjectInterface first = null;
        int count = 0;
        while (count < MaxObjectCount)
        {
            UIObjectInterface entry = GetObject(name, count);
            if (entry == null || (count > 0 && ReferenceEquals(entry, first)))
            {
                break;
            }
            if (count == 0)
            {
                first = entry;
            }
            count++;
        }
        return count;
    }

    /// <summary>
    /// This screen's mapping names as "kind Name" (kind is label, value, state, sprite, function
    /// or object).
    /// </summary>
    public string[] GetMappingNames()
    {
        List<string> names = new List<string>();
        AddNames(names, "label", _labels.Names);
        AddNames(names, "value", _values.Names);
        AddNames(names, "state", _states.Names);
        AddNames(names, "sprite", _sprites.Names);
        AddNames(names, "function", _functions.Names);
        AddNames(names, "object", _objects.Names);
        return names.ToArray();
    }

    private static void AddNames(List<string> names, string kind, IList<string> mappingNames)
    {
        foreach (string name in mappingNames)
        {
            names.Add(kind + " " + name);
        }
    }

    #endregion
}
