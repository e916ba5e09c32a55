/*
 * Boots the game for tests on an empty in-process server and lets them run frames and read or call
 * UI mappings by path. Boot clears the static state the game keeps between runs and then creates
 * the Game component. Each path helper resolves a path to a mapping object plus a final name and
 * hands that name to the object.
 */
using System;
using System.Linq;
using System.Reflection;
using DeltaDNA;
using PlayerIOClient;
using UnityEngine;

/// <summary>
/// Starts the game as the engine does, on an empty server, and runs frames.
/// </summary>
public static class TestGame
{
    public static Game Boot(bool toolsMode = false)
    {
        PlayerLoop.Reset();
        LocalServer.Reset();
        DeltaDNALogin.Shutdown();
        DDNA.Instance.RecordedEvents.Clear();
        PlayerCache.Clear();
        ((System.Collections.IDictionary)typeof(StorageCacheTable).GetField("_tables", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        GameState.Shutdown();
        ServerAPI_Time.Offset = TimeSpan.Zero;
        DrPlayerPrefs.SetString("UserId", Guid.NewGuid().ToString("N"));
        // Every type whose direct base is a closed Singleton<T> has that base's static _instance
        // set to null, so the next Instance access builds a new object.
        foreach (Type type in typeof(Game).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)))
        {
            type.BaseType.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        Game game = new GameObject("Game").AddComponent<Game>();
        game.ToolsMode = toolsMode;
        // Three frames run before Boot returns, and the tests treat the default player as ready
        // straight after it.
        Frames(3);
        return game;
    }

    public static void Frames(int count)
    {
        PlayerLoop.RunFrames(count);
    }

    public static Player Player
    {
        get { return Singleton<PlayerManager>.Instance.DefaultPlayer; }
    }

    /// <summary>
    /// Reads a mapping by path, as the UI does: "Category/Object[i].Name".
    /// </summary>
    public static string Label(string path)
    {
        string name;
        return UIMappings.Resolve(path, out name).GetLabel(name);
    }

    public static string State(string path)
    {
        string name;
        return UIMappings.Resolve(path, out name).GetState(name);
    }

    public static float Value(string path)
    {
        string name;
        return UIMappings.Resolve(path, out name).GetValue(name);
    }

    public static int Count(string path)
    {
        string name;
        return UIMappings.Resolve(path, out name).GetObjectCount(name);
    }

    public static void Call(string path)
    {
        string name;
        UIMappings.Resolve(path, out name).CallFunction(name);
    }
}
