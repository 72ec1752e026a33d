// Stand-in for UnityEngine's Transform: position, rotation and scale relative to a parent, the child list
// (Find by name or "a/b" path, GetChild, sibling order, foreach), and world-space conversions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        // ---- local values ----
        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        // ---- world values ----
        public Vector3 position
        {
            get { return parentTr != null ? parentTr.TransformPoint(localPos) : localPos; }
            set { localPos = parentTr != null ? parentTr.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return parentTr != null ? (parentTr.rotation * localRot).Normalized() : localRot; }
            set { localRot = (parentTr != null ? Quaternion.Inverse(parentTr.rotation) * value : value).Normalized(); }
        }
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }
        internal Vector3 lossyScale
        {
            get { return parentTr != null ? Vector3.Scale(parentTr.lossyScale, localScl) : localScl; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = FromToRotation(Vector3.right, value); }
        }
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromToRotation(Vector3.up, value); }
        }

        static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float d = Vector3.Dot(a, b);
            if (d > 0.999999f) return Quaternion.identity;
            Vector3 axis = Vector3.Cross(a, b);
            if (axis.sqrMagnitude < 1e-12f)
                axis = Vector3.Cross(a, Math.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up);
            return Quaternion.AngleAxis(Vector3.Angle(a, b), axis.normalized);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentTr != null ? parentTr.TransformPoint(v) : v;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentTr != null ? parentTr.InverseTransformPoint(p) : p;
            v = Quaternion.Inverse(localRot) * (v - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        // ---- movement ----
        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

        // rotates about the object's own axes
        public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        // ---- hierarchy ----
        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }
        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTr != null) t = t.parentTr;
                return t;
            }
        }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTr)) return;
            for (Transform t = newParent; t != null; t = t.parentTr)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform can not be its own ancestor"); return; }

            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool before = go.IsLive;

            if (parentTr != null) parentTr.children.Remove(this);
            else if (go.sceneData != null) go.sceneData.roots.Remove(go);

            parentTr = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (!ReferenceEquals(go.sceneData, newParent.go.sceneData)) go.SetSceneRecursive(newParent.go.sceneData);
            }
            else
            {
                if (go.sceneData == null && SceneData.Active != null) { /* assets stay assets */ }
                if (go.sceneData != null) go.sceneData.roots.Add(go);
            }

            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool after = go.IsLive;
            if (before != after) Lifecycle.LiveChanged(go, after);
        }

        public Transform GetChild(int index)
        {
            // a placeholder has the children the code counts on: asking past the last makes blank ones
            while (go.placeholder && index >= children.Count) Placeholders.Child(this, "child" + children.Count);
            // An index out of range throws ArgumentOutOfRangeException here, where Unity throws
            // UnityException with the same message.
            if (index < 0 || index >= children.Count) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return children[index];
        }

        public int GetSiblingIndex() { return parentTr != null ? parentTr.children.IndexOf(this) : SiblingList().IndexOf(go); }
        List<GameObject> SiblingList() { return go.sceneData != null ? go.sceneData.roots : new List<GameObject>(); }
        public void SetSiblingIndex(int index)
        {
            if (parentTr != null)
            {
                parentTr.children.Remove(this);
                parentTr.children.Insert(Mathf.Clamp(index, 0, parentTr.children.Count), this);
            }
            else if (go.sceneData != null)
            {
                List<GameObject> r = go.sceneData.roots;
                r.Remove(go);
                r.Insert(Mathf.Clamp(index, 0, r.Count), go);
            }
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTr)
                if (ReferenceEquals(t, p)) return true;
            return false;
        }

        public Transform Find(string n)
        {
            Transform found = FindPath(n, false);
            // Under a placeholder, a missing name or path is built as blank children. Unity gives
            // null for a child that is not found.
            if (found == null && n != null && Placeholders.InPlaceholder(this))
                found = Placeholders.MakePath(this, n);
            return found;
        }

        // "a/b/c": each segment among the direct children (inactive ones included), as Unity does.
        internal Transform FindPath(string path, bool unused)
        {
            if (path == null) return null;
            Transform t = this;
            foreach (string seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.go.destroyed && c.go.name == seg) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
