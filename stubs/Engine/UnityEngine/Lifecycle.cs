// Part of the UnityEngine stand-in (no Unity counterpart): the message machinery behind GameObject/Component —
// Awake/OnEnable/OnDisable/OnDestroy on activation changes, AddComponent, the destroy queue, and the list of
// awake MonoBehaviours the frame loop sends Start/Update/FixedUpdate/LateUpdate to. Messages are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each MonoBehaviour enters the behaviours list when its Awake runs and leaves it when
    /// destroyed; Start, the update messages, Invoke timers and broadcasts all walk a copy of that
    /// list, so a behaviour added or destroyed during a pass does not disturb it. AddComponent runs
    /// the beforeAwake action, then Awake and OnEnable at once, but only on a live object; an
    /// inactive one gets them later from Activate. Destroy without a delay waits for
    /// FlushDestroyQueue, which runs at most 100 passes. Messages caches its lookup per type and
    /// name, and logs any exception a message throws instead of passing it to the caller.
    /// </summary>
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();

        // ---- components ----
        internal static Component AddComponent(GameObject go, Type type, Action<Component> beforeAwake)
        {
            if (go.destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: can not add a component of type " + type);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.AttachTo(go);
            go.components.Add(c);
            if (beforeAwake != null) beforeAwake(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.IsLive) AwakeAndEnable(mb);
            return c;
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Messages.Call(mb, "Awake");
                if (mb.destroyed || !mb.go.IsLive) return;
            }
            if (mb.enabledFlag && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        // The object (and its subtree) became live (in a scene and active in the hierarchy) or stopped being so.
        internal static void LiveChanged(GameObject go, bool live)
        {
            if (live) Activate(go);
            else Deactivate(go, true);
        }

        static void Activate(GameObject go)
        {
            if (!go.IsLive) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && go.IsLive) AwakeAndEnable(mb);
            }
            foreach (Transform child in go.tr.children.ToArray())
                if (child.go.activeSelfFlag) Activate(child.go);
        }

        static void Deactivate(GameObject go, bool isRoot)
        {
            if (!isRoot && !go.activeSelfFlag) return;   // was already inactive
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                Disable(mb);
                mb.StopAllCoroutines();
            }
            foreach (Transform child in go.tr.children.ToArray()) Deactivate(child.go, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.go == null || !mb.go.IsLive) return;
            if (mb.enabledFlag) AwakeAndEnable(mb);
            else Disable(mb);
        }

        // ---- destroying ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay > 0f) { delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); return; }
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        // End of frame: delayed destroys that are due, then the queue (again while OnDestroy queues more).
        internal static void FlushDestroyQueue()
        {
            for (int i = 0; i < delayedDestroy.Count; i++)
                if (delayedDestroy[i].Value <= Time.time)
                {
                    QueueDestroy(delayedDestroy[i].Key, 0f);
                    delayedDestroy.RemoveAt(i--);
                }
            for (int guard = 0; destroyQueue.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.go.IsLive) Disable(mb);
                    if (mb.awoken) Messages.Call(mb, "OnDestroy");
                    Forget(mb);
                }
                c.destroyed = true;
                RemoveRef(c.go.components, c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            if (go.IsLive) Deactivate(go, true);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed) Messages.Call(mb, "OnDestroy");
                }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Forget(mb);
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            Transform t = go.tr;
            if (t.parentTr != null) RemoveRef(t.parentTr.children, t);
            else if (go.sceneData != null) RemoveRef(go.sceneData.roots, go);
            t.parentTr = null;
        }

        // List.Remove compares with Equals, and destroyed objects all equal null (as in Unity): remove by reference.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.tr.children) Collect(c.go, list);
        }

        static void Forget(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            mb.invokes.Clear();
            behaviours.Remove(mb);
            mb.onEnableCalled = false;
        }

        // ---- per-frame messages ----
        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.go.IsLive; }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Runs(mb)) RunStart(mb);
        }

        static void RunStart(MonoBehaviour mb)
        {
            mb.started = true;
            object r = Messages.CallWithResult(mb, "Start");
            IEnumerator routine = r as IEnumerator;
            if (routine != null && !mb.destroyed && mb.go.IsLive) mb.StartCoroutine(routine);
        }

        internal static void RunUpdate(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Runs(mb)) continue;
                if (!mb.started)
                {
                    if (message != "Update") continue;
                    RunStart(mb);
                    if (!Runs(mb)) continue;
                }
                Messages.Call(mb, message);
            }
        }

        internal static void RunInvokes()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.invokes.Count == 0) continue;
                foreach (InvokeTimer t in mb.invokes.ToArray())
                {
                    if (mb.destroyed || !mb.invokes.Contains(t) || t.due > Time.time) continue;
                    if (t.repeat > 0f) t.due += t.repeat;
                    else if (t.repeat == 0f) t.due = Time.time;
                    else mb.invokes.Remove(t);
                    Messages.Call(mb, t.method);
                }
            }
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed) Messages.Send(mb, message, arg, false);
        }
    }

    // Finds and calls messages by name: instance methods of any access, declared on the component's class or a base
    // class below MonoBehaviour (a virtual override is called through virtual dispatch).
    internal static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (cache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            found = list.ToArray();
            cache[key] = found;
            return found;
        }

        static MethodInfo Pick(MethodInfo[] methods, object arg, bool withArg)
        {
            MethodInfo noArg = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (noArg == null) noArg = m; continue; }
                if (!withArg) continue;
                Type pt = ps[0].ParameterType;
                if (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg)) return m;
            }
            return noArg;
        }

        internal static void Call(MonoBehaviour mb, string name) { CallWithResult(mb, name); }

        internal static object CallWithResult(MonoBehaviour mb, string name)
        {
            MethodInfo m = Pick(Find(mb.GetType(), name), null, false);
            if (m == null) return null;
            return Invoke(mb, m, null);
        }

        // SendMessage: true when a receiver was found.
        internal static bool Send(MonoBehaviour mb, string name, object arg, bool passArg)
        {
            MethodInfo m = Pick(Find(mb.GetType(), name), arg, true);
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            return true;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb.GetType().Name + "." + m.Name);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb.GetType().Name + "." + m.Name);
            }
            return null;
        }
    }
}
