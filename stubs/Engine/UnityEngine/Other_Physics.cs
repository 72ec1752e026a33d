// Stand-in for UnityEngine's Physics, Ray, RaycastHit and LayerMask. Plain geometry over the colliders of the loaded
// scenes (enabled colliders on active objects), each taken as its world bounds box (see Other_Colliders.cs): a ray
// or a swept capsule (taken as its box) hits the nearest box in front of it, skipping boxes it starts inside, as
// Unity's casts do; triggers are hit too (Unity's default). SimulateTriggers, called by the frame loop once per fixed
// step, sends OnTriggerEnter/OnTriggerStay/OnTriggerExit(Collider other) to both objects of every pair that overlaps
// where one is a trigger (no Exit when one of them is disabled or destroyed, as in Unity); it first moves the
// NavMeshAgents by one fixed step. LayerMask names come from a fixed table of the project's layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Collider collider { get { return hitCollider; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Environment";
            names[9] = "Player";
            names[10] = "Character";
            names[11] = "MapEdge";
            names[12] = "Enemy";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"
        const float Eps = 1e-4f;                       // touching is not overlapping

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SweepBox(WorldColliders(), ray.origin, ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance, int layerMask)
        {
            float r = Math.Abs(radius);
            Vector3 min = new Vector3(Math.Min(point1.x, point2.x) - r, Math.Min(point1.y, point2.y) - r, Math.Min(point1.z, point2.z) - r);
            Vector3 max = new Vector3(Math.Max(point1.x, point2.x) + r, Math.Max(point1.y, point2.y) + r, Math.Max(point1.z, point2.z) + r);
            return SweepBox(WorldColliders(), min, max, direction.normalized, maxDistance, layerMask, out hitInfo);
        }

        // Enabled colliders on active objects of the loaded scenes.
        internal static List<Collider> WorldColliders()
        {
            List<Collider> list = SceneQuery.Live<Collider>();
            list.RemoveAll(c => !c.enabled);
            return list;
        }

        static float Axis(Vector3 v, int a) { return a == 0 ? v.x : a == 1 ? v.y : v.z; }

        // Sweeps the box [min, max] along dir (a unit vector) up to maxDistance against the colliders on layerMask and
        // gives the nearest hit; colliders the box starts inside (or is a point inside) are skipped.
        internal static bool SweepBox(List<Collider> colliders, Vector3 min, Vector3 max, Vector3 dir, float maxDistance,
            int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (dir.sqrMagnitude == 0f) return false;
            Vector3 center = (min + max) * 0.5f;
            Vector3 half = (max - min) * 0.5f;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 bmin, bmax;
                c.WorldBox(out bmin, out bmax);
                // the box swept is the point center against the collider's box grown by half
                float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
                int enterAxis = -1;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    float o = Axis(center, a), d = Axis(dir, a);
                    float lo = Axis(bmin, a) - Axis(half, a) + Eps, hi = Axis(bmax, a) + Axis(half, a) - Eps;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o <= lo || o >= hi) miss = true;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tEnter) { tEnter = t1; enterAxis = a; }
                    if (t2 < tExit) tExit = t2;
                }
                if (miss || enterAxis < 0 || tEnter >= tExit || tExit <= 0f || tEnter < 0f || tEnter > best) continue;
                if (found && tEnter == best) continue;
                found = true;
                best = tEnter;
                Vector3 n = Vector3.zero;
                float sign = Axis(dir, enterAxis) > 0f ? -1f : 1f;
                if (enterAxis == 0) n.x = sign; else if (enterAxis == 1) n.y = sign; else n.z = sign;
                Vector3 moved = center + dir * tEnter;
                hitInfo.hitCollider = c;
                hitInfo.distance = tEnter;
                hitInfo.normal = n;
                hitInfo.point = new Vector3(Mathf.Clamp(moved.x, bmin.x, bmax.x), Mathf.Clamp(moved.y, bmin.y, bmax.y), Mathf.Clamp(moved.z, bmin.z, bmax.z));
            }
            return found;
        }

        // ---- triggers (run by the frame loop once per fixed step) ----
        static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void SimulateTriggers()
        {
            UnityEngine.AI.NavMeshAgent.StepAll(Time.fixedDeltaTime);

            List<Collider> all = WorldColliders();
            Vector3[] mins = new Vector3[all.Count], maxs = new Vector3[all.Count];
            for (int i = 0; i < all.Count; i++) all[i].WorldBox(out mins[i], out maxs[i]);

            Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // a trigger meets a solid collider; two triggers would meet only through a rigidbody, which nothing has
                    if (a.isTrigger == b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider s = a; a = b; b = s; }
                    now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = new KeyValuePair<Collider, Collider>(a, b);
                }

            Dictionary<long, KeyValuePair<Collider, Collider>> before = touching;
            touching = now;
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in before)
                if (!now.ContainsKey(p.Key) && p.Value.Key.InWorld && p.Value.Value.InWorld)
                    SendBoth("OnTriggerExit", p.Value.Key, p.Value.Value);
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now)
                SendBoth(before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter", p.Value.Key, p.Value.Value);
        }

        static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x < bmax.x - Eps && bmin.x < amax.x - Eps
                && amin.y < bmax.y - Eps && bmin.y < amax.y - Eps
                && amin.z < bmax.z - Eps && bmin.z < amax.z - Eps;
        }

        static void SendBoth(string message, Collider a, Collider b)
        {
            if (a.InWorld && b.InWorld) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (a.InWorld && b.InWorld) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Walks the loaded scenes (and DontDestroyOnLoad) for components of a type on active, not destroyed objects.
    internal static class SceneQuery
    {
        internal static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject root in SceneData.AllRoots()) Collect(root, list);
            return list;
        }

        static void Collect<T>(GameObject go, List<T> list) where T : Component
        {
            if (go.destroyed || !go.activeSelf) return;
            foreach (Component c in go.components)
            {
                T t = c as T;
                if (t != null && !c.destroyed) list.Add(t);
            }
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
        }
    }
}
