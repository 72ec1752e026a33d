// Part of the UnityEngine stand-in (no Unity counterpart): the host API the start program (stubs/Player) and the
// tests use to play the Unity player's part — set up folders, run frames in Unity's order, pause/quit, and look at
// the loaded objects.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        const int MaxFixedStepsPerFrame = 10;
        static float fixedAccumulator;

        // Application.version; the server's version is compared to it as a string (LaunchSceneController).
        public static string AppVersion { get; set; } = "1.0.0";
        // Application.platform: a desktop Linux player, so no iOS/Android/editor branch runs.
        public static RuntimePlatform Platform { get; set; } = DefaultPlatform();
        // Set by Application.Quit().
        public static bool QuitRequested { get; set; }

        static RuntimePlatform DefaultPlatform()
        {
            return Enum.IsDefined(typeof(RuntimePlatform), "LinuxPlayer")
                ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), "LinuxPlayer") : (RuntimePlatform)13;
        }

        // Sets the folders (persistentDataPath is created) and opens an empty active scene named firstScene, where the
        // host builds its objects with new GameObject/AddComponent.
        public static void Init(string resourcesFolder, string persistentDataPath) { Init(resourcesFolder, persistentDataPath, "LaunchScene"); }
        public static void Init(string resourcesFolder, string persistentDataPath, string firstScene)
        {
            Application.resourcesFolder = Path.GetFullPath(resourcesFolder);
            Application.dataFolder = Path.GetFullPath(persistentDataPath);
            Directory.CreateDirectory(Application.dataFolder);
            if (SceneData.Active == null)
            {
                SceneData s = new SceneData(firstScene);
                SceneData.Loaded.Add(s);
                SceneData.Active = s;
            }
        }

        // One frame of deltaTime seconds (scaled by Time.timeScale for game time), in Unity's order: pending scene
        // loads, Start for new components, FixedUpdate steps (each followed by Physics.SimulateTriggers), Update,
        // Start for the components Update made, coroutines, the stand-ins' answers due this frame, LateUpdate, Invoke
        // timers, then the end-of-frame destroys.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDelta = deltaTime;
            Time.unscaledGameTime += deltaTime;
            Time.frameDelta = deltaTime * Time.timeScale;
            Time.gameTime += Time.frameDelta;

            Guard(SceneOps.Step);
            Guard(Lifecycle.RunStarts);

            fixedAccumulator += Time.frameDelta;
            int steps = 0;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                if (++steps > MaxFixedStepsPerFrame) { fixedAccumulator = 0f; break; }
                Time.inFixedStep = true;
                try
                {
                    Guard(() => Lifecycle.RunUpdate("FixedUpdate"));
                    Guard(Physics.SimulateTriggers);
                }
                finally { Time.inFixedStep = false; }
            }

            Guard(() => Lifecycle.RunUpdate("Update"));
            Guard(Lifecycle.RunStarts);
            Guard(Coroutines.ResumeAll);
            List<Action> due = new List<Action>(later);
            later.Clear();
            foreach (Action a in due) Guard(a);
            Guard(() => Lifecycle.RunUpdate("LateUpdate"));
            Guard(Lifecycle.RunInvokes);
            Guard(Lifecycle.FlushDestroyQueue);
        }

        // A stand-in's answer, run on the next frame (as a plug-in's callback comes back on the main thread).
        static readonly List<Action> later = new List<Action>();
        internal static void NextFrame(Action answer) { later.Add(answer); }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // OnApplicationPause(paused) to every component; prefs are written when pausing, as on a phone.
        public static void Pause(bool paused)
        {
            Lifecycle.Broadcast("OnApplicationPause", paused);
            if (paused) PlayerPrefs.SaveIfLoaded();
        }

        // OnApplicationQuit to every component, then, as the player shuts down, every object is destroyed
        // (OnDisable/OnDestroy) and the prefs are written.
        public static void Quit()
        {
            Lifecycle.Broadcast("OnApplicationQuit", null);
            foreach (GameObject root in SceneData.AllRoots()) Guard(() => Lifecycle.DestroyNow(root));
            PlayerPrefs.SaveIfLoaded();
        }

        // AddComponent as if the component had been set up in the editor: its editor-wired fields (public or
        // [SerializeField], of GameObject/Component types) are filled with blank children named after the field
        // before Awake runs, as a placeholder scene's are.
        public static Component AddComponentWired(GameObject go, Type type) { return Placeholders.AddWired(go, type); }

        // Component types the game itself spawns at run time (a battle's player, say): the blank-placeholder rule never
        // fills a wired field of such a type, as the editor never wired one.
        public static readonly HashSet<Type> SpawnedTypes = new HashSet<Type>();
        internal static bool IsSpawned(Type t)
        {
            foreach (Type s in SpawnedTypes) if (s.IsAssignableFrom(t)) return true;
            return false;
        }

        // What the editor built beyond blank objects, by "Class.field", scene name, prefab path or name, or prefab folder ("bundles/Weapon/Prefabs/"): the host's action shapes the
        // field's new blank object (an item template's item component, a node's slots) before the owner's Awake, or
        // the scene's root object (a camera in it) before the scene's Awake.
        public static readonly Dictionary<string, Action<GameObject>> Built = new Dictionary<string, Action<GameObject>>();

        // The component of that type the object has, or null; unlike GetComponent it never adds a blank one.
        public static T ComponentOf<T>(GameObject go) where T : Component { return (T)go.Lookup(typeof(T)); }

        // The root objects of every loaded scene, then those kept by DontDestroyOnLoad.
        public static IEnumerable<GameObject> RootObjects() { return SceneData.AllRoots(); }

        // "Root/child/grandchild" from a root object's name; null when there is no such object.
        public static GameObject FindByPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Trim('/');
            int i = path.IndexOf('/');
            string rootName = i < 0 ? path : path.Substring(0, i);
            foreach (GameObject root in SceneData.AllRoots())
            {
                if (root.destroyed || root.name != rootName) continue;
                if (i < 0) return root;
                Transform t = root.transform.FindPath(path.Substring(i + 1), false);
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }
}
