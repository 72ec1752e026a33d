// Part of the UnityEngine stand-in (no Unity counterpart): the blank-placeholder rule. Scenes and prefabs are not
// written, so a scene or prefab is made as a GameObject named after it carrying the project's component of that name
// (scene "XScene" -> XSceneController), whose editor-wired fields (public or [SerializeField], of GameObject or
// Component types, on the project's own classes) are filled with blank children named after the field, before Awake;
// a [Serializable] group of such fields gets a child named after it. A scene with a controller is a UI scene and also
// carries NGUI's UIRoot. What the editor built beyond that, the host adds through EngineHost.Built.
// A blank child made for a GameObject field (an item template) and its copies give a wired project component when the
// code asks them for one, as the editor's object carried it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 6;
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // A project type (outside the stand-ins) in the global namespace, deriving from Component.
        internal static Type FindProjectComponent(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == typeof(Object).Assembly || a.GlobalAssemblyCache) continue;
                Type t;
                try { t = a.GetType(name, false); } catch { continue; }
                if (t != null && t.Namespace == null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) { found = t; break; }
            }
            typeCache[name] = found;
            return found;
        }

        // The component a blank prefab carries: the project's one of its name, unless it is a type the game spawns
        // (EngineHost.SpawnedTypes) and derives others from: the game then adds the kind it wants itself, as
        // Prefab/Player gets Character or OtherPlayer.
        internal static Type PrefabComponent(string name)
        {
            Type t = FindProjectComponent(name);
            if (t == null || !EngineHost.IsSpawned(t)) return t;
            foreach (Type other in t.Assembly.GetTypes())
                if (other.BaseType == t) return null;
            return t;
        }

        // Loads a placeholder scene: its root object, carrying <name>Controller (or <name>) when the project has it.
        internal static void BuildScene(SceneData scene)
        {
            scene.placeholder = true;
            Type t = FindProjectComponent(scene.name + "Controller") ?? FindProjectComponent(scene.name);
            GameObject root = Build(scene.name, t);
            // a scene with a controller is a UI scene: its objects sit under NGUI's UI root, as the editor lays them out
            if (t != null) Lifecycle.AddComponent(root, typeof(UIRoot), null);
            Action<GameObject> shape;
            if (EngineHost.Built.TryGetValue(scene.name, out shape)) shape(root);
            root.MoveToScene(scene);
            if (root.IsLive) Lifecycle.LiveChanged(root, true);
        }

        // A blank object outside every scene (an asset), with its component and wired fields filled; no messages.
        internal static GameObject Build(string name, Type componentType)
        {
            GameObject go = new GameObject(name, null);
            go.placeholder = true;
            if (componentType != null)
                Lifecycle.AddComponent(go, componentType, c => Fill(c, new List<Type> { componentType }));
            return go;
        }

        // A component added by the host as if wired in the editor: its wired fields are filled (with blank children
        // built outside the scene) before Awake; then the object and the new children get their messages.
        internal static Component AddWired(GameObject go, Type type)
        {
            bool live = go.IsLive;
            SceneData scene = go.sceneData;
            go.sceneData = null;
            Component c;
            try { c = Lifecycle.AddComponent(go, type, comp => Fill(comp, new List<Type> { type })); }
            finally { go.SetSceneRecursive(scene); }
            if (live && go.IsLive) Lifecycle.LiveChanged(go, true);
            return c;
        }

        static void Fill(Component c, List<Type> chain) { Fill(c, c.transform, chain); }

        // The owner's wired fields, filled with blank children of at.
        static void Fill(object owner, Transform at, List<Type> chain)
        {
            List<Type> types = new List<Type>();
            for (Type t = owner.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType) types.Insert(0, t);
            foreach (Type t in types)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Fields.IsSerialized(f)) continue;
                    object current = f.GetValue(owner);
                    if (current != null && !(current is Object && !Object.IsAlive((Object)current))) continue;
                    object value = Make(at, f.Name, f.FieldType, chain);
                    if (value != null) f.SetValue(owner, value);
                    Action<GameObject> shape;
                    if (value is Object && EngineHost.Built.TryGetValue(t.Name + "." + f.Name, out shape))
                        shape(value is GameObject ? (GameObject)value : ((Component)value).gameObject);
                }
        }

        static object Make(Transform parent, string fieldName, Type ft, List<Type> chain)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft == typeof(GameObject))
            {
                GameObject go = Child(parent, fieldName).gameObject;
                go.blankField = true;
                return go;
            }
            if (ft == typeof(Transform)) return Child(parent, fieldName);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract) return null;
                // a project component higher up (a panel's controller): the editor wires that one
                if (ft.Assembly != typeof(Object).Assembly)
                    for (Transform t = parent; t != null; t = t.parentTr)
                        if (t.go.Lookup(ft) != null) return t.go.Lookup(ft);
                // the types the host names are made by the game at run time, never wired; a scene's controller comes
                // only with its scene (a prefab cannot hold a reference into a scene)
                if (chain.Contains(ft) || chain.Count >= MaxDepth || EngineHost.IsSpawned(ft) || ft.Name.EndsWith("SceneController")) return null;
                Transform child = Child(parent, fieldName);
                List<Type> deeper = new List<Type>(chain) { ft };
                return Lifecycle.AddComponent(child.gameObject, ft, comp => Fill(comp, deeper));
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                // art and other assets: a blank one of the asked type
                if (ft.IsAbstract) return null;
                Object asset = BlankAsset(ft);
                if (asset != null) asset.name = fieldName;
                return asset;
            }
            if (!ft.IsValueType && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                object o = Activator.CreateInstance(ft);
                bool wired = false;
                foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    wired |= Fields.IsSerialized(f) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType));
                if (wired && !chain.Contains(ft) && chain.Count < MaxDepth) Fill(o, Child(parent, fieldName), new List<Type>(chain) { ft });
                return o;
            }
            return null;
        }

        internal static Object BlankAsset(Type t)
        {
            if (t.IsAbstract || !typeof(Object).IsAssignableFrom(t)) return null;
            try { return (Object)Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { }
            ConstructorInfo best = null;
            foreach (ConstructorInfo ci in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (best == null || ci.GetParameters().Length < best.GetParameters().Length) best = ci;
            if (best == null) return null;
            ParameterInfo[] ps = best.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = ps[i].ParameterType == typeof(int) ? (object)1
                    : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            return (Object)best.Invoke(args);
        }

        // A blank child: outside scenes while its parent is (an asset being built), else in the parent's scene.
        internal static Transform Child(Transform parent, string name)
        {
            GameObject go = new GameObject(name, null);
            go.placeholder = true;
            go.tr.parentTr = parent;
            parent.children.Add(go.tr);
            go.SetSceneRecursive(parent.go.sceneData);
            return go.tr;
        }

        internal static bool InPlaceholder(Transform t) { return t.go.placeholder; }

        // Transform.Find in a placeholder that finds nothing: make the missing path as blank children.
        internal static Transform MakePath(Transform from, string path)
        {
            Transform t = from;
            foreach (string seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = t.FindPath(seg, false);
                t = next ?? Child(t, seg);
            }
            return t;
        }
    }
}
