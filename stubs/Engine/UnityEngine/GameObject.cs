// Stand-in for UnityEngine's GameObject: a named node of the scene tree holding components, with an active flag,
// layer and tag; lookups by name/tag over the loaded scenes; SendMessage by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true;
        internal SceneData sceneData;      // null: an asset (prefab), outside every scene
        internal bool placeholder;         // made by the blank-placeholder rule
        internal bool blankField;          // a placeholder made for a GameObject field (an item template), or its copy
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, SceneData.Active) { }

        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            tr = new Transform();
            tr.AttachTo(this);
            components.Add(tr);
            sceneData = scene;
            if (scene != null) scene.roots.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }

        public int layer { get; set; }
        public string tag
        {
            get { return tagName; }
            set { tagName = value ?? "Untagged"; }
        }
        public bool CompareTag(string t) { return tagName == t; }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTr)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }
        [Obsolete("use activeSelf/activeInHierarchy")]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        // "Live": in a loaded scene (not an asset) and active in the hierarchy; only live objects get messages.
        internal bool IsLive { get { return sceneData != null && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            bool before = IsLive;
            activeSelfFlag = value;
            bool after = IsLive;
            if (before != after) Lifecycle.LiveChanged(this, after);
        }

        internal void MoveToScene(SceneData scene)
        {
            // only for roots
            if (sceneData != null) sceneData.roots.Remove(this);
            SetSceneRecursive(scene);
            if (scene != null) scene.roots.Add(this);
        }

        internal void SetSceneRecursive(SceneData scene)
        {
            sceneData = scene;
            foreach (Transform c in tr.children) c.gameObject.SetSceneRecursive(scene);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Lifecycle.AddComponent(this, type, null); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component found = Lookup(type);
            // blank-placeholder rule: an engine or plug-in component that the editor would have put on a blank
            // object is given blank when the code asks for it
            if (found == null && placeholder && !type.IsAbstract && type != typeof(Transform)
                && type.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(type))
                found = AddComponent(type);
            // and the object the editor wired into a GameObject field (an item template, copied per list row)
            // carried the project component the code asks it for: given wired, as a placeholder scene's
            else if (found == null && blankField && !type.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(type)
                && !EngineHost.IsSpawned(type))
                found = Placeholders.AddWired(this, type);
            return found;
        }
        internal Component Lookup(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // active objects only, as Unity's default
        public T GetComponentInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(this, list, false, true);
            // the blank-placeholder rule, as in GetComponent: a missing engine component is given blank on the object
            if (list.Count == 0 && placeholder) return GetComponent<T>();
            return list.Count > 0 ? list[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(this, list, false, false);
            return list.ToArray();
        }
        static bool Collect<T>(GameObject go, List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                    if (firstOnly) return true;
                }
            foreach (Transform child in go.tr.children.ToArray())
                if (Collect(child.gameObject, list, includeInactive, firstOnly) && firstOnly) return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentTr)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = (T)(object)t.gameObject.Lookup(typeof(T));
                if (c != null && !(c is Object && !IsAlive((Object)(object)c))) return c;
            }
            return default(T);
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed) return;
            bool any = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (Messages.Send(mb, methodName, value, true)) any = true;
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        // ---- lookups over loaded scenes ----
        public static GameObject Find(string name)
        {
            foreach (GameObject root in SceneData.AllRoots())
            {
                GameObject found = root.FindActive(name);
                if (found != null) return found;
            }
            if (name == null) return null;
            // blank-placeholder rule: a lookup inside a placeholder scene that finds nothing gives a blank object
            SceneData owner = SceneData.FirstPlaceholderScene();
            if (owner == null) return null;
            string path = name.TrimStart('/');
            GameObject root0 = owner.PlaceholderRoot();
            if (root0 == null) return null;
            return Placeholders.MakePath(root0.transform, path).gameObject;
        }

        GameObject FindActive(string n)
        {
            if (!activeSelfFlag || destroyed) return null;
            if (n.IndexOf('/') >= 0)
            {
                string p = n.TrimStart('/');
                int i = p.IndexOf('/');
                if (i < 0) return name == p ? this : null;
                if (p.Substring(0, i) != name) return null;
                Transform t = tr.FindPath(p.Substring(i + 1), false);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            if (name == n) return this;
            foreach (Transform c in tr.children)
            {
                GameObject g = c.gameObject.FindActive(n);
                if (g != null) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in SceneData.AllRoots()) root.CollectTag(tag, list);
            return list.ToArray();
        }
        void CollectTag(string t, List<GameObject> list)
        {
            if (!activeSelfFlag || destroyed) return;
            if (tagName == t) list.Add(this);
            foreach (Transform c in tr.children) c.gameObject.CollectTag(t, list);
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
