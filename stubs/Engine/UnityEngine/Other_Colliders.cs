// Stand-in for UnityEngine's Collider, BoxCollider, CapsuleCollider, CharacterController and CollisionFlags.
// Plain geometry: a collider's bounds are the world axis-aligned box around its shape (box: center/size, capsule and
// controller: a vertical capsule of center/radius/height), placed by the transform; Physics tests those boxes.
// CharacterController.Move slides the controller's box along the motion until it meets a solid (non-trigger)
// collider, first sideways then up/down. The blank scenes have no ground, so where there is no collider under the
// controller at all it keeps its height (and counts as standing, Below).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The shape in local space as a box: center and half extents.
        internal abstract void LocalBox(out Vector3 center, out Vector3 half);

        // World bounds: the box around the local box's eight corners.
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c, h;
            LocalBox(out c, out h);
            Transform t = transform;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(c.x + ((i & 1) != 0 ? h.x : -h.x), c.y + ((i & 2) != 0 ? h.y : -h.y), c.z + ((i & 4) != 0 ? h.z : -h.z));
                Vector3 p = t.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }

        // In the physics world: enabled, not destroyed, on an active object of a loaded scene.
        internal bool InWorld { get { return enabled && !destroyed && gameObject != null && gameObject.IsLive; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = new Vector3(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f, Math.Abs(size.z) * 0.5f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = CapsuleHalf(radius, height);
        }

        internal static Vector3 CapsuleHalf(float radius, float height)
        {
            float r = Math.Abs(radius);
            return new Vector3(r, Math.Max(Math.Abs(height) * 0.5f, r), r);
        }
    }

    public class CharacterController : Collider
    {
        const float Skin = 0.001f;   // gap left in front of what stopped a move

        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = CapsuleCollider.CapsuleHalf(radius, height);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            if (!InWorld)
            {
                transform.position += motion;
                return flags;
            }
            List<Collider> solids = new List<Collider>();
            foreach (Collider c in Physics.WorldColliders())
                if (!c.isTrigger && c.gameObject != gameObject) solids.Add(c);

            Vector3 side = new Vector3(motion.x, 0f, motion.z);
            if (side.sqrMagnitude > 0f && Step(solids, side.normalized, side.magnitude)) flags |= CollisionFlags.Sides;
            if (motion.y > 0f && Step(solids, Vector3.up, motion.y)) flags |= CollisionFlags.Above;
            if (motion.y < 0f)
            {
                // With nothing under it the controller does not fall: the blank world's floor is where it stands.
                if (float.IsPositiveInfinity(Clearance(solids, Vector3.down))) flags |= CollisionFlags.Below;
                else if (Step(solids, Vector3.down, -motion.y)) flags |= CollisionFlags.Below;
            }
            return flags;
        }

        // How far it can go along dir (a unit vector) before touching a solid, less Skin; +infinity when nothing is
        // in the way.
        float Clearance(List<Collider> solids, Vector3 dir)
        {
            Vector3 min, max;
            WorldBox(out min, out max);
            RaycastHit hit;
            if (!Physics.SweepBox(solids, min, max, dir, float.PositiveInfinity, -1, out hit)) return float.PositiveInfinity;
            return Math.Max(0f, hit.distance - Skin);
        }

        // Moves dist along dir, or up to the first solid in the way; true when stopped short.
        bool Step(List<Collider> solids, Vector3 dir, float dist)
        {
            float free = Clearance(solids, dir);
            transform.position += dir * Math.Min(free, dist);
            return free < dist;
        }
    }
}
