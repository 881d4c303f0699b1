// Stand-in for Unity's Application, Resources, PlayerPrefs (a JSON file under persistentDataPath) and Debug (console).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
    }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;
        public static string version { get; set; } = "1.0";
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(int index)
        {
            if (!EngineHost.HasScene(index)) Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered.");
            else EngineHost.pendingLevel = index;
        }
        public static void LoadLevel(string name) => LoadLevel(EngineHost.SceneIndex(name));
        /// <summary>
        /// Only records and logs the link here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out var o) && o ? o : null;
        /// <summary>
        /// Unloads nothing here; Unity's call frees assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
        static Store store;

        static string FilePath => Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.json");
        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                return store;
            }
        }
        internal static void Unload() => store = null;

        /// <summary>
        /// Each Set writes the file at once here; Unity keeps changes in memory until Save or
        /// quitting.
        /// </summary>
        static void Set<T>(Dictionary<string, T> d, string key, T value) { DeleteKey(key); d[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(Data.ints, key, value);
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void DeleteKey(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }

    public static class Debug
    {
        static void Write(string level, object message) { lock (Console.Out) Console.Out.WriteLine(level + message); }
        public static void Log(object message) => Write("[Log] ", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogException(Exception exception) => Write("[Exception] ", exception);
    }
}
