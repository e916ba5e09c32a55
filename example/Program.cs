// The host's part of the game: what the engine and the scene would do. It builds the scene
// objects the game's behaviours sit on, runs frames through the engine stand-in's player loop and
// plays the UI from typed lines on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Program
{
    /// <summary>
    /// Passing --tools in the arguments turns on the Game component's ToolsMode. One frame runs
    /// before the arena list is built, and that list reads its arena count from
    /// GameData&lt;GameData_Arena&gt;.Instance.
    /// </summary>
    public static void Main(string[] args)
    {
        BuildScene(args.Contains("--tools"));
        PlayerLoop.RunFrame();
        BuildArenaList();
        Console.WriteLine("Ready. Commands: frames N, press <Key>[+<Key>], invoke <Object>.<Component>.<Method> [args], inspect <Object>,");
        Console.WriteLine("  label|value|state|sprite|count <path>, set <path> <text>, setvalue <path> <number>, call <path>, mappings [<Category>], visible <UIName>,");
        Console.WriteLine("  clock <seconds>, gamestate <State>, player <id> <name>, clan <leaderId|me> <name>, join <clanId> <playerId|me>,");
        Console.WriteLine("  replay <id> <homeId|me> <awayId|me|AI> <homeScore> <awayScore> [<taunt>@<player>@<seconds>...], spawn <cardId> <side> [<name>],");
        Console.WriteLine("  crate <crateId> [<arena>], quit");
        string line;
        // ReadLine returns null at the end of input, so a script piped in ends the session without
        // needing quit.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo, so script files
            // can carry their own notes.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            if (line == "quit" || line == "exit")
            {
                break;
            }
            // Each command is echoed before it runs, so in a transcript every result follows the
            // line that caused it.
            Console.WriteLine("> " + line);
            // Any exception from a command is printed and reading goes on, so one bad line does
            // not end the session.
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // Methods called through reflection (invoke and gamestate) wrap what they throw in
                // TargetInvocationException. Every layer is unwrapped so the message printed is
                // the thrown one.
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// The scene: the game object the engine starts, and the few objects the behaviours live on.
    /// </summary>
    public static void BuildScene(bool toolsMode)
    {
        GameObject gameObject = new GameObject("Game");
        // ToolsMode is set on the Game component straight after it is added.
        gameObject.AddComponent<Game>().ToolsMode = toolsMode;

        GameObject eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<DrEventSystem>();
        eventSystem.AddComponent<DrInputModule>();

        GameObject sceneCamera = new GameObject("SceneCamera");
        // This mask clears only bit 8, so the scene camera sees every layer except 8.
        // HiddenCursorRegion below is put on layer 8.
        sceneCamera.AddComponent<Camera>().cullingMask = ~(1 << 8);

        GameObject uiCamera = new GameObject("UICamera");
        // The UI camera's mask is just bit 0, so it sees layer 0 only.
        uiCamera.AddComponent<Camera>().cullingMask = 1 << 0;
        uiCamera.AddComponent<GUIHUDHider>();

        GameObject fpsText = new GameObject("FPSText");
        fpsText.AddComponent<TextMeshProUGUI>();
        fpsText.AddComponent<FPSCounter>();

        GameObject tank = new GameObject("Tank");
        // With a non-zero position and a tilted rotation, the marker's and its child's world
        // positions differ from their local ones. For example, the marker's local (0.5, 0, -0.5)
        // is rotated by (10, 45, 5) degrees and then moved by (2, 1.5, 3).
        tank.transform.position = new Vector3(2f, 1.5f, 3f);
        tank.transform.rotation = Quaternion.Euler(10f, 45f, 5f);
        GameObject marker = new GameObject("BaseMarker");
        marker.transform.SetParent(tank.transform);
        marker.transform.localPosition = new Vector3(0.5f, 0f, -0.5f);
        GameObject offset = new GameObject("base_offset");
        offset.transform.SetParent(marker.transform);
        offset.transform.localPosition = new Vector3(0f, 0.05f, 0.25f);
        // The base_offset child is already under the marker when BasePointProjector is added to
        // it.
        marker.AddComponent<BasePointProjector>();

        GameObject region = new GameObject("CursorRegion");
        ControllerCursorRegion cursorRegion = region.AddComponent<ControllerCursorRegion>();
        // In whole FixedFloat units, these extents span 4 wide by 2 high, centred on the origin.
        cursorRegion.Extents.min = new FixedVector2(FixedFloat.FromIntValue(-2), FixedFloat.FromIntValue(-1));
        cursorRegion.Extents.max = new FixedVector2(FixedFloat.FromIntValue(2), FixedFloat.FromIntValue(1));
        GameObject hiddenRegion = new GameObject("HiddenCursorRegion");
        hiddenRegion.layer = 8;
        // This second region keeps its default extents and sits on the layer the scene camera
        // leaves out.
        hiddenRegion.AddComponent<ControllerCursorRegion>();

        GameObject tab = new GameObject("TabButton");
        Animator animator = tab.AddComponent<Animator>();
        GUIAnimatorStateChecker checker = tab.AddComponent<GUIAnimatorStateChecker>();
        // The checker watches the Animator on the same object for a state named "Selected". Its
        // listener prints Time.frameCount so the output shows which frame fired the event.
        checker.AnimatorToMonitor = animator;
        checker.StateToCheckFor = "Selected";
        checker.EventToTrigger = new UnityEvent();
        checker.EventToTrigger.AddListener(() => Console.WriteLine("TabButton: Selected event (frame " + Time.frameCount + ")"));

        GameObject list = new GameObject("CardList");
        ContentSizeFitter fitter = list.AddComponent<ContentSizeFitter>();
        GUIContentSizeFitterOverride fitterOverride = list.AddComponent<GUIContentSizeFitterOverride>();
        // The override targets the fitter on the same object. It gives the horizontal axis
        // PreferredSize and the vertical axis MinSize, so each axis can be told apart when
        // inspecting it.
        fitterOverride.TargetObject = fitter;
        fitterOverride.HorizontalFitSize = ContentSizeFitter.FitMode.PreferredSize;
        fitterOverride.VerticalFitSize = ContentSizeFitter.FitMode.MinSize;

        GameObject popup = new GameObject("CommandPointsPopup");
        popup.AddComponent<CommandPointsPopup>().Cost = 4;

        GameObject row = new GameObject("CardRow");
        row.AddComponent<GUICardPromoteStreakTrigger>();
        // This builds three cards under the row, each with a Stats child holding a GUIState and a
        // VictoryStreak child holding a ParticleSystem. Card1 starts as "Disabled", while Card0
        // and Card2 start in GUIState.EnabledState.
        for (int i = 0; i < 3; ++i)
        {
            GameObject card = new GameObject("Card" + i);
            card.transform.SetParent(row.transform);
            GameObject stats = new GameObject("Stats");
            stats.transform.SetParent(card.transform);
            stats.AddComponent<GUIState>().State = i == 1 ? "Disabled" : GUIState.EnabledState;
            GameObject streak = new GameObject("VictoryStreak");
            streak.transform.SetParent(card.transform);
            streak.AddComponent<ParticleSystem>();
        }
    }

    /// <summary>
    /// The arenas screen's scroll list, once the data tables are loaded: a view holding a content
    /// object with one Arena_&lt;n&gt; per arena, 400 apart, each with its selectable ArenaImage.
    /// </summary>
    static void BuildArenaList()
    {
        GameObject view = new GameObject("ArenaView");
        GameObject content = new GameObject("ArenaContent");
        content.transform.SetParent(view.transform);
        // Each object is named after the arena's ArenaLevel, not its index, and placed 400 units
        // per level along x. For example, level 3 becomes Arena_3 at x 1200 in ArenaContent's
        // space.
        for (int i = 0; i < GameData<GameData_Arena>.Instance.NumArenas; ++i)
        {
            int level = GameData<GameData_Arena>.Instance.GetArenaByIndex(i).ArenaLevel;
            GameObject arena = new GameObject("Arena_" + level);
            arena.transform.SetParent(content.transform);
            arena.transform.localPosition = new Vector3(400f * level, 0f, 0f);
            GameObject image = new GameObject("ArenaImage");
            image.transform.SetParent(arena.transform);
            image.transform.localPosition = new Vector3(0f, 0f, 0f);
            // Every ArenaImage's GUIControllerNode points at the same shared content transform.
            image.AddComponent<GUIControllerNode>().Content = content.transform;
        }
    }

    public static void Execute(string line)
    {
        // The command is the text before the first space, and the trimmed remainder goes to rest.
        // For example, "setvalue Foo.Bar 2.5" gives the command "setvalue" and rest "Foo.Bar 2.5".
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        string mappingName;
        switch (command)
        {
            case "frames":
                // Frames take their time, as on a device running at 60 frames a second.
                for (int i = rest.Length == 0 ? 1 : int.Parse(rest); i > 0; --i)
                {
                    PlayerLoop.RunFrame();
                    System.Threading.Thread.Sleep(16);
                }
                Console.WriteLine("frame " + Time.frameCount);
                break;
            case "press":
                // Keys are joined with '+' and each is parsed case-insensitively as a KeyCode
                // name, for example "press leftshift+Tab". An unknown name throws
                // ArgumentException.
                Input.SetKeysForFrame(rest.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim(), true)).ToArray());
                Console.WriteLine("held for the next frame");
                break;
            case "invoke":
                Invoke(rest);
                break;
            case "inspect":
                Inspect(rest);
                break;
            case "label":
                Console.WriteLine(Resolve(rest, out mappingName).GetLabel(mappingName));
                break;
            case "value":
                // Invariant culture makes the decimal separator always '.'.
                Console.WriteLine(Resolve(rest, out mappingName).GetValue(mappingName).ToString(CultureInfo.InvariantCulture));
                break;
            case "state":
                Console.WriteLine(Resolve(rest, out mappingName).GetState(mappingName));
                break;
            case "sprite":
                Console.WriteLine(Resolve(rest, out mappingName).GetSprite(mappingName));
                break;
            case "count":
                Console.WriteLine(Resolve(rest, out mappingName).GetObjectCount(mappingName));
                break;
            case "call":
                Resolve(rest, out mappingName).CallFunction(mappingName);
                Console.WriteLine("called " + rest);
                break;
            case "set":
            {
                // The line splits only at the first space, so the label text may contain spaces.
                // With no text at all, the label is set to an empty string.
                string[] parts = rest.Split(new[] { ' ' }, 2);
                Resolve(parts[0], out mappingName).SetLabel(mappingName, parts.Length > 1 ? parts[1] : string.Empty);
                Console.WriteLine("set " + parts[0]);
                break;
            }
            case "setvalue":
            {
                string[] parts = rest.Split(new[] { ' ' }, 2);
                // Without a number after the path, parts[1] is out of range and the error goes to
                // Main.
                Resolve(parts[0], out mappingName).SetValue(mappingName, float.Parse(parts[1], CultureInfo.InvariantCulture));
                Console.WriteLine("set " + parts[0]);
                break;
            }
            case "mappings":
                // With no argument this lists the registered categories; with one it lists that
                // category's mapping names.
                if (rest.Length == 0)
                {
                    Console.WriteLine(string.Join(" ", UIMappings.GetRegisteredCategories()));
                }
                else
                {
                    Console.WriteLine(string.Join(" ", UIMappings.GetMappingNames(rest)));
                }
                break;
            case "visible":
                Console.WriteLine(GUIHelper.IsUIVisible(rest));
                break;
            case "clock":
                // Offsets add up: "clock 60" given twice moves the offset by 120 seconds, and a
                // negative number moves it back.
                ServerAPI_Time.Offset += TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture));
                Console.WriteLine("server time " + TimeManager.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                break;
            case "gamestate":
            {
                // The name must be the full type name inside GameState's assembly, and that type
                // must be assignable to GameState. The generic Switch is then built for it and
                // called with no instance and no arguments.
                Type state = typeof(GameState).Assembly.GetType(rest);
                if (state == null || !typeof(GameState).IsAssignableFrom(state))
                {
                    throw new ArgumentException("no game state " + rest);
                }
                typeof(GameState).GetMethod("Switch").MakeGenericMethod(state).Invoke(null, null);
                Console.WriteLine("current state " + GameState.Current.GetType().Name);
                break;
            }
            case "player":
            case "clan":
            case "join":
            case "replay":
            case "spawn":
            case "crate":
                // Empty entries are dropped, so repeated spaces between words do no harm.
                World(command, rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                break;
            default:
                // An unknown command is reported but does not throw.
                Console.WriteLine("error: unknown command " + command);
                break;
        }
    }

    /// <summary>
    /// A screen's path, or "<Object>/<Component>.<Name>" for the mappings of a UI component on a
    /// scene object, as a unit's overlay binds to the GUIDisplay or GUITaunt on that unit.
    /// </summary>
    static UIMappings Resolve(string path, out string mappingName)
    {
        // The path is split on both '/' and '.', so "Tank/GUIDisplay.Label" gives three parts.
        string[] parts = path.Split('/', '.');
        // The component route is taken only when there are exactly three parts, the first is not a
        // registered category and an object with that name exists. Any other path goes to
        // UIMappings.Resolve unchanged.
        GameObject gameObject = parts.Length == 3 && !UIMappings.GetRegisteredCategories().Contains(parts[0]) ? GameObject.Find(parts[0]) : null;
        if (gameObject == null)
        {
            return UIMappings.Resolve(path, out mappingName);
        }
        Component component = FindComponent(parts[0], parts[1]);
        // The component must have a public property named Mappings whose type is UIMappings or
        // derives from it.
        PropertyInfo mappings = component.GetType().GetProperty("Mappings");
        if (mappings == null || !typeof(UIMappings).IsAssignableFrom(mappings.PropertyType))
        {
            throw new ArgumentException(parts[1] + " on " + parts[0] + " has no UI mappings");
        }
        mappingName = parts[2];
        return (UIMappings)mappings.GetValue(component);
    }

    /// <summary>
    /// What the rest of the world does: other players sign up, found and join clans, matches end
    /// and are stored as replays, units are placed in the battle being shown.
    /// </summary>
    static void World(string command, string[] words)
    {
        // "me" stands for the local player's id.
        words = words.Select(w => w == "me" ? Singleton<PlayerManager>.Instance.DefaultPlayer.Id : w).ToArray();
        switch (command)
        {
            case "player":
            {
                // The given id's data is loaded or created. The alias is every remaining word
                // joined with spaces, or the id itself when no name is given.
                Player player = new Player();
                player.Id = words[0];
                player.LoadOrCreate();
                player.PlayerInfo.Alias = words.Length > 1 ? string.Join(" ", words.Skip(1)) : words[0];
                player.PlayerInfo.UseDefaultAlias = false;
                PlayerCache.AddPlayer(player);
                // One frame runs between adding the player to the cache and asking for a save, and
                // another runs after the save request, before the state is printed.
                PlayerLoop.RunFrame();
                player.RequestSave();
                PlayerLoop.RunFrame();
                Console.WriteLine("player " + player.Id + " " + player.State);
                break;
            }
            case "clan":
            {
                // The first word is the leader's id and the rest is the name. The clan gets an
                // empty description, default customisation, required rating 0, open true,
                // invite-only false and no location.
                ClanServerRequest_Create request = ServerAPI_Clan.CreateClan(words[0], string.Join(" ", words.Skip(1)), string.Empty, new ClanCustomisation(), 0, true, false, string.Empty);
                PlayerLoop.RunFrames(2);
                Console.WriteLine(request.Clan != null ? "clan " + request.Clan.Information.Id + " " + request.Clan.Information.Name : "clan not created");
                break;
            }
            case "join":
            {
                Clan clan = Clan.GetClan(words[0]);
                ClanActionRequest_Join request = clan.Management.Join(words[1]);
                PlayerLoop.RunFrames(2);
                // Name is read only after the frames, so a clan whose name is still empty then is
                // reported as missing.
                if (clan.Information.Name.Length == 0)
                {
                    throw new ArgumentException("no clan " + words[0]);
                }
                Console.WriteLine(request.Succeeded ? words[1] + " joined " + words[0] : "error: " + words[1] + " did not join " + words[0]);
                break;
            }
            case "replay":
            {
                // The match is set to start five minutes before the current server time. Both
                // sides are given the local player's card at index 0 as their deck.
                DateTime start = TimeManager.Now.AddMinutes(-5);
                Card[] used = { Singleton<PlayerManager>.Instance.DefaultPlayer.GetOwnedCard(0) };
                BattleReplayData replay = new BattleReplayData(words[0], true, 1, start,
                    ReplayPlayer(words[1], int.Parse(words[3]), used), ReplayPlayer(words[2], int.Parse(words[4]), used));
                foreach (string taunt in words.Skip(5))
                {
                    string[] parts = taunt.Split('@');
                    // Each extra word is "<taunt>@<player>@<seconds>". For example, "2@0@30" adds
                    // taunt 2 by player 0 at 30 seconds after the start.
                    replay.AddCommand(TauntCommand.SetupNew(int.Parse(parts[0]), int.Parse(parts[1]), start.AddSeconds(double.Parse(parts[2], CultureInfo.InvariantCulture))));
                }
                replay.Save();
                // After saving, the local player's battle history is loaded again and one frame
                // runs.
                Singleton<PlayerBattleHistory>.Instance.LoadHistory(Singleton<PlayerManager>.Instance.DefaultPlayer.Id);
                PlayerLoop.RunFrame();
                Console.WriteLine("replay " + words[0] + " stored");
                break;
            }
            case "crate":
            {
                // A won match's crate lands in the first empty slot.
                PendingCrate[] slots = Singleton<PlayerManager>.Instance.DefaultPlayer.CrateData.CrateSlots;
                // The first null slot is the first empty one. IndexOf gives -1 when every slot is
                // filled.
                int slot = Array.IndexOf(slots, null);
                if (slot < 0)
                {
                    throw new InvalidOperationException("every crate slot is taken");
                }
                CrateDefinition crate = GameData<GameData_Crates>.Instance.GetCrate(words[0]);
                if (crate == null)
                {
                    throw new ArgumentException("no crate " + words[0]);
                }
                // The arena is 1 when none is given, and GUICrateManager is synced afterwards.
                slots[slot] = new PendingCrate(crate, words.Length > 1 ? int.Parse(words[1]) : 1);
                GUICrateManager.Instance.SyncCrates();
                Console.WriteLine(words[0] + " crate in slot " + slot);
                break;
            }
            case "spawn":
            {
                BattleRoom room = Singleton<BattleManager>.Instance.CurrentGame;
                if (room == null)
                {
                    throw new InvalidOperationException("no battle is running");
                }
                EntityDefinition card = GameData<GameData_Cards>.Instance.GetCard(words[0]);
                if (card == null)
                {
                    throw new ArgumentException("no card " + words[0]);
                }
                // The parsed side is passed as both the second and third arguments, at
                // FixedVector2.Zero.
                Entity entity = room.World.SpawnEntity(card, int.Parse(words[1]), int.Parse(words[1]), 1, FixedVector2.Zero, FixedFloat.Zero);
                // Naming the unit's GUIDisplay object lets a later "Object/Component.Name" path
                // find it with GameObject.Find. The name defaults to the card id.
                entity.GUIDisplay.gameObject.name = words.Length > 2 ? words[2] : words[0];
                Console.WriteLine("spawned " + entity.GUIDisplay.gameObject.name);
                break;
            }
        }
    }

    static BattleReplayPlayerData ReplayPlayer(string id, int score, Card[] used)
    {
        // Only the id "AI" gets the first local AI opponent's id and a rating change of 0. Every
        // other id gets no AI id and a change of 15, and both kinds start at rating 1000.
        bool ai = id == BattleReplayPlayerData.AIPlayerId;
        return new BattleReplayPlayerData(id, ai ? GameData<GameData_LocalAI>.Instance.GetFirstOpponent().Id : null, 1000, ai ? 0 : 15, score, used);
    }

    /// <summary>
    /// What a UI event or an animation event would call: a method of a component on a scene object.
    /// </summary>
    static void Invoke(string text)
    {
        string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string[] path = words[0].Split('.');
        if (path.Length != 3)
        {
            throw new ArgumentException("expected <Object>.<Component>.<Method>");
        }
        Component component = FindComponent(path[0], path[1]);
        string[] args = words.Skip(1).ToArray();
        // This takes the first instance method, public or not, with that name and argument count.
        // Among overloads with the same count, whichever reflection lists first is used.
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == path[2] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new ArgumentException("no method " + path[2] + " taking " + args.Length + " arguments on " + path[1]);
        }
        // Each text argument is converted with Convert.ChangeType in invariant culture, so only
        // parameter types that conversion supports, such as numbers, bools and strings, can be
        // passed.
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // Gizmos.Lines is counted before the call so that only the lines the call adds are printed
        // after it.
        int linesBefore = Gizmos.Lines.Count;
        // Camera.current is set to the scene camera just before the method runs.
        Camera.current = GameObject.Find("SceneCamera").GetComponent<Camera>();
        method.Invoke(component, values);
        Console.WriteLine("invoked " + words[0]);
        for (int i = linesBefore; i < Gizmos.Lines.Count; ++i)
        {
            Console.WriteLine("  gizmo line " + Gizmos.Lines[i]);
        }
    }

    static Component FindComponent(string objectName, string componentName)
    {
        GameObject gameObject = GameObject.Find(objectName);
        if (gameObject == null)
        {
            throw new ArgumentException("no object " + objectName);
        }
        // The match is on the short type name, and the first matching component on the object
        // wins.
        Component component = gameObject.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == componentName);
        if (component == null)
        {
            throw new ArgumentException("no component " + componentName + " on " + objectName);
        }
        return component;
    }

    /// <summary>
    /// The public state of an object's components, as an inspector shows it.
    /// </summary>
    static void Inspect(string objectName)
    {
        GameObject gameObject = GameObject.Find(objectName);
        if (gameObject == null)
        {
            throw new ArgumentException("no object " + objectName);
        }
        Transform transform = gameObject.transform;
        Console.WriteLine(objectName + " active=" + gameObject.activeSelf + " layer=" + gameObject.layer + " position=" + transform.position + " rotation=" + transform.eulerAngles + " children=" + transform.childCount);
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            // Transform is skipped because its position, rotation and child count are already on
            // the header line.
            if (component is Transform)
            {
                continue;
            }
            Console.WriteLine("  " + component.GetType().Name);
            Type type = component.GetType();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Console.WriteLine("    " + field.Name + " = " + Show(field.GetValue(component)));
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Indexers, members declared on Component or UnityEngine.Object, and the
                // gameObject and transform shortcuts are left out.
                if (property.GetIndexParameters().Length > 0 || property.DeclaringType == typeof(Component) || property.DeclaringType == typeof(UnityEngine.Object) || property.Name == "gameObject" || property.Name == "transform")
                {
                    continue;
                }
                object value;
                try
                {
                    value = property.GetValue(component);
                }
                catch (Exception e)
                {
                    // A getter that throws is shown as its exception's type name in angle
                    // brackets, and listing carries on with the next property.
                    value = "<" + (e.InnerException ?? e).GetType().Name + ">";
                }
                Console.WriteLine("    " + property.Name + " = " + Show(value));
            }
        }
    }

    static string Show(object value)
    {
        if (value == null)
        {
            return "null";
        }
        if (value is string)
        {
            return "\"" + value + "\"";
        }
        // Engine objects that are not components are shown by name. Components are shown as
        // "object (Type)", and any other value is formatted in invariant culture.
        if (value is UnityEngine.Object && !(value is Component))
        {
            return ((UnityEngine.Object)value).name;
        }
        if (value is Component)
        {
            return ((Component)value).gameObject.name + " (" + value.GetType().Name + ")";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
