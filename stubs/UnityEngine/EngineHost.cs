// The stand-in engine's host API: the frame loop, scenes, resources and settings the program and tests drive.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static int pendingLevel = -1;
        static string persistentDataPath = Environment.GetEnvironmentVariable("PUZZLES_DATA_DIR");
        static string streamingAssetsPath = Environment.GetEnvironmentVariable("PUZZLES_STREAMING_ASSETS_DIR");

        public static string PersistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(persistentDataPath))
                    persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Puzzles");
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set { persistentDataPath = value; PlayerPrefs.Unload(); }
        }
        public static string StreamingAssetsPath
        {
            get => string.IsNullOrEmpty(streamingAssetsPath) ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets") : streamingAssetsPath;
            set => streamingAssetsPath = value;
        }
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

        internal static int SceneIndex(string name) => scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();
        internal static string SceneName(int index) => scenes.TryGetValue(index, out var s) ? s.name : "";
        internal static bool HasScene(int index) => scenes.ContainsKey(index);

        // A registered prefab lives outside the scene: it never wakes or updates and Find doesn't see it.
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) go.isAsset = true;
            resources[path] = asset;
        }

        internal static IEnumerable<GameObject> SceneObjects() => allObjects.Where(g => !g.destroyed && !g.transformField.root.gameObjectField.isAsset).ToList();

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));

        /// <summary>No physics: the enabled box colliders on active objects that hold a screen point seen
        /// through the main camera, nearest the camera first.</summary>
        public static IEnumerable<BoxCollider> CollidersAt(Vector2 screen)
        {
            var camera = Camera.main;
            Vector3 p = camera.ScreenToWorldPoint(screen);
            return Object.FindObjectsOfType<BoxCollider>().Where(box =>
            {
                Vector3 local = box.transform.InverseTransformPoint(p) - box.center;
                // Only the x and y extents in the box's local space are tested, so a point counts
                // as inside however deep the box is along z. Unity decides its mouse events by
                // casting a physics ray against colliders.
                return box.enabled && Mathf.Abs(local.x) <= box.size.x / 2 && Mathf.Abs(local.y) <= box.size.y / 2;
            }).OrderBy(box => camera.WorldToScreenPoint(box.bounds.center).z);
        }

        // OnMouseDown goes to the object under the pressed pointer, OnMouseDrag to it while the button
        // is held, and OnMouseUp when it is released.
        static GameObject mouseTarget;
        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent, and only for the left button.
        /// Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
        /// </summary>
        static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                mouseTarget = CollidersAt(Input.mousePosition).FirstOrDefault()?.gameObject;
                mouseTarget?.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (mouseTarget != null)
            {
                var target = mouseTarget;
                if (!Input.GetMouseButton(0)) mouseTarget = null;
                target.SendMessage(mouseTarget != null ? "OnMouseDrag" : "OnMouseUp", SendMessageOptions.DontRequireReceiver);
            }
        }

        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
        public static void SetMouse(Vector3 position, bool pressed) { Input.mousePosition = position; Input.pendingMouse = pressed; }

        public static void ApplicationFocus(bool focused)
        {
            foreach (var b in ActiveBehaviours()) { Lifecycle.Invoke(b, "OnApplicationFocus", focused); Lifecycle.Invoke(b, "OnApplicationPause", !focused); }
        }

        static List<Behaviour> ActiveBehaviours() =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled && b.awoken && !b.destroyed).ToList();

        static void CallAll(string method)
        {
            foreach (var b in ActiveBehaviours())
                if (b.started && !b.destroyed && b.isActiveAndEnabled && Messages.Has(b, method)) Lifecycle.Invoke(b, method);
        }

        // One frame: Start for new scripts, FixedUpdate, the mouse events, Update, coroutines and Invoke, LateUpdate, end of frame,
        // then the deferred destroys and the level load asked for during the frame.
        public static void Step(float dt = 1 / 30f)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            foreach (var b in ActiveBehaviours())
            {
                if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                if (Messages.Has(b, "Start") && Messages.Call(b, "Start") is System.Collections.IEnumerator routine && b is MonoBehaviour m)
                    Coroutines.Start(m, routine, "Start");
            }
            // FixedUpdate, and then the WaitForFixedUpdate resumes, run exactly once per Step,
            // whatever dt is. Unity runs fixed steps zero or more times per frame, paced by
            // Time.fixedDeltaTime.
            CallAll("FixedUpdate");
            Coroutines.Tick(Coroutine.Phase.Fixed);
            SendMouseEvents();
            CallAll("Update");
            Coroutines.Tick(Coroutine.Phase.Update);
            Coroutines.TickInvokes();
            CallAll("LateUpdate");
            Coroutines.Tick(Coroutine.Phase.EndOfFrame);
            DestroyDue();
            if (pendingLevel >= 0) { LoadPendingLevel(); DestroyDue(); }
        }

        // A destroy asked for while a scene loads (in Awake) takes effect before the scene's first Start.
        static void DestroyDue()
        {
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time) { destroys.Remove(d); Lifecycle.DestroyNow(d.obj); }
        }

        static void LoadPendingLevel()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (var go in SceneObjects().Where(g => g.transformField.parentField == null && !g.keepOnLoad)) Lifecycle.DestroyNow(go);
            Application.loadedLevel = level;
            Application.loadedLevelName = SceneName(level);
            Time.timeSinceLevelLoad = 0;
            scenes[level].build?.Invoke();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static bool RunUntil(Func<bool> done, float timeoutSeconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds) return false;
                Step();
                Thread.Sleep(5);
            }
            return true;
        }

        public static void Reset()
        {
            foreach (var go in allObjects.ToArray()) if (go.transformField.parentField == null) Lifecycle.DestroyNow(go);
            allObjects.Clear();
            scenes.Clear();
            resources.Clear();
            destroys.Clear();
            pendingLevel = -1;
            mouseTarget = null;
            Coroutines.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            OpenedUrls.Clear();
            QuitRequested = false;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Here deltaTime is dt times timeScale with no upper limit. Unity caps deltaTime at
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0; frameCount = 0; timeScale = 1; }
    }
}
