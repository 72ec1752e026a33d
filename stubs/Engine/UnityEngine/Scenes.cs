// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and UnityEngine.AsyncOperation.
// Scenes are lists of root objects; loads are queued and done by the frame loop; a scene the project does not hold
// loads as a blank placeholder (see Placeholders).
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // A loaded scene: its name and root objects, in order.
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool isLoaded = true;
        internal bool placeholder;

        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        internal static SceneData Active;
        internal static readonly SceneData DontDestroy = new SceneData("DontDestroyOnLoad");

        internal SceneData(string name) { this.name = name; }

        internal static IEnumerable<GameObject> AllRoots()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (SceneData s in Loaded) all.AddRange(s.roots);
            all.AddRange(DontDestroy.roots);
            return all;
        }

        // The placeholder scene a name lookup that finds nothing falls back to: the active one if it is a
        // placeholder, else the most recently loaded placeholder scene.
        internal static SceneData FirstPlaceholderScene()
        {
            if (Active != null && Active.placeholder) return Active;
            for (int i = Loaded.Count - 1; i >= 0; i--)
                if (Loaded[i].placeholder) return Loaded[i];
            return null;
        }

        internal GameObject PlaceholderRoot()
        {
            foreach (GameObject g in roots)
                if (g.placeholder && g.name == name && !g.destroyed) return g;
            return null;
        }

        internal static SceneData Find(string name)
        {
            foreach (SceneData s in Loaded)
                if (s.name == name) return s;
            return null;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;
        bool allow = true;

        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public bool allowSceneActivation
        {
            get { return allow; }
            set { allow = value; }
        }
    }

    // Pending scene loads/unloads, worked through by EngineHost.Frame before Start/Update.
    internal static class SceneOps
    {
        sealed class Op
        {
            internal string name;
            internal LoadSceneMode mode;
            internal bool unload;
            internal AsyncOperation async;
            internal SceneData target;
        }

        static readonly List<Op> queue = new List<Op>();

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode, bool sync)
        {
            Op op = new Op { name = name, mode = mode, async = new AsyncOperation() };
            if (sync) op.async.progressValue = 0.9f;
            queue.Add(op);
            return op.async;
        }

        internal static AsyncOperation QueueUnload(SceneData s)
        {
            Op op = new Op { name = s.name, unload = true, target = s, async = new AsyncOperation() };
            queue.Add(op);
            return op.async;
        }

        // One step per frame: loading progresses 0 -> 0.45 -> 0.9; at 0.9 a load activates once it is allowed and
        // every earlier queued operation is done.
        internal static void Step()
        {
            bool blocked = false;
            foreach (Op op in queue.ToArray())
            {
                if (op.unload)
                {
                    DoUnload(op.target);
                    op.async.progressValue = 1f;
                    op.async.done = true;
                    queue.Remove(op);
                    continue;
                }
                if (op.async.progressValue < 0.9f)
                {
                    op.async.progressValue = Mathf.Min(0.9f, op.async.progressValue + 0.45f);
                    blocked = true;
                    continue;
                }
                if (blocked || !op.async.allowSceneActivation) { blocked = true; continue; }
                queue.Remove(op);
                DoLoad(op.name, op.mode);
                op.async.progressValue = 1f;
                op.async.done = true;
            }
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in SceneData.Loaded.ToArray()) DoUnload(s);
            }
            SceneData scene = new SceneData(name);
            SceneData.Loaded.Add(scene);
            if (mode == LoadSceneMode.Single || SceneData.Active == null) SceneData.Active = scene;
            Debug.Log("[Engine] scene loaded: " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            Placeholders.BuildScene(scene);
        }

        internal static void DoUnload(SceneData s)
        {
            if (!SceneData.Loaded.Contains(s)) return;
            foreach (GameObject root in s.roots.ToArray()) Lifecycle.DestroyNow(root);
            s.roots.Clear();
            s.isLoaded = false;
            SceneData.Loaded.Remove(s);
            if (SceneData.Active == s) SceneData.Active = SceneData.Loaded.Count > 0 ? SceneData.Loaded[0] : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data != null ? data.name : null; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Any name loads here, and a scene the project does not hold comes up as a placeholder
        /// scene. Unity instead logs an error and loads nothing for a scene not added to the build
        /// settings.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { SceneOps.QueueLoad(sceneName, mode, true); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return SceneOps.QueueLoad(sceneName, mode, false); }

        /// <summary>
        /// Unity refuses to unload the last loaded scene, but this stub queues it like any other.
        /// Once it is unloaded, no scene is active.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData s = SceneData.Find(sceneName);
            if (s == null)
            {
                Debug.LogError("Scene to unload is invalid: " + sceneName);
                return null;
            }
            return SceneOps.QueueUnload(s);
        }

        public static Scene GetSceneByName(string name) { return new Scene(SceneData.Find(name)); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.isLoaded) return false;
            SceneData.Active = scene.data;
            return true;
        }
    }
}
