// Test helpers: one data folder for the run (Location.Local keeps the first one it reads), a fresh
// engine, data folder and game statics for each test, and the scenes as the host builds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
    public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "puzzles-tests-" + Environment.ProcessId);
    static readonly List<KeyValuePair<FieldInfo, object>> statics;

    static Game()
    {
        if (Environment.GetEnvironmentVariable("PUZZLES_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("PUZZLES_SERVER_URL", "http://127.0.0.1:8765");
        }
        EngineHost.PersistentDataPath = DataDir;
        statics = new[] { typeof(UIManager).Assembly, typeof(Scenes).Assembly }
            .SelectMany(a => a.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && (!f.IsInitOnly || typeof(ICollection).IsAssignableFrom(f.FieldType)))
            .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)))
            .ToList();
    }

    /// <summary>A new start: no objects, no saved data, the game's statics as they were at load, their lists and dictionaries empty.</summary>
    public static void Fresh()
    {
        EngineHost.Reset();
        foreach (var pair in statics)
        {
            if (!pair.Key.IsInitOnly)
            {
                pair.Key.SetValue(null, pair.Value);
            }
            (pair.Value as IDictionary)?.Clear();
            if (pair.Value is IList { IsFixedSize: false } list)
            {
                list.Clear();
            }
        }
        if (Directory.Exists(DataDir))
        {
            Directory.Delete(DataDir, true);
        }
        Directory.CreateDirectory(DataDir);
        Scenes.Register();
    }

    /// <summary>Starts the game as the host does and waits for the catalogue's menu.</summary>
    public static void StartMenu()
    {
        Fresh();
        Application.LoadLevel(Scenes.Loader);
        Assert(RunUntil(() => UIManager.Instance != null && DLC.Content.Regular.Any() && Has(typeof(PackageBehavior))), "the menu shows the catalogue");
    }

    public static bool RunUntil(Func<bool> done, float seconds = 20)
    {
        return EngineHost.RunUntil(done, seconds);
    }

    public static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    public static void Click(string path)
    {
        UICamera.Click(Find(path));
        EngineHost.Step();
    }

    static bool Has(Type component)
    {
        return UnityEngine.Object.FindObjectsOfType(component).Length > 0;
    }

    static void Assert(bool condition, string what)
    {
        Xunit.Assert.True(condition, what);
    }
}
