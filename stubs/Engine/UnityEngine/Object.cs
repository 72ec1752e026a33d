// Stand-in for UnityEngine.Object: the base of engine objects, with Unity's "destroyed equals null" comparison,
// Destroy (at the end of the frame), DestroyImmediate, Instantiate (deep copy) and DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of engine objects, where == and bool count a destroyed object as null, as in Unity, and
    /// ids come from a counter starting at 1. Destroy defers to Lifecycle, DontDestroyOnLoad moves
    /// the object's root to the DontDestroy scene, and Instantiate copies through Cloner.
    /// </summary>
    public class Object
    {
        static int nextId = 1;
        internal int instanceId = nextId++;
        string objName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objName; }
            set { objName = value ?? ""; }
        }

        public int GetInstanceID() { return instanceId; }
        internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.instanceId = nextId++; return o; }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Lifecycle.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj)) return;
            Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            Transform root = go.transform.root;
            SceneData dd = SceneData.DontDestroy;
            if (root.gameObject.sceneData == null || root.gameObject.sceneData == dd) return;
            root.gameObject.MoveToScene(dd);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
    }
}
