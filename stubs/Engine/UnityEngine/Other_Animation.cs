// Stand-in for UnityEngine's Animator, AnimatorStateInfo, AnimationCurve and Keyframe.
// Animator: there are no controller assets, so the controller is blank: any state name exists on any of its layers
// ("Base Layer" is layer 0; a layer asked for by name with GetLayerIndex is added), parameters are kept in
// dictionaries, Play makes a state current on its layer, and, having no clip, a state plays for StateLength seconds,
// after which the layer has no current state. A state carries the tag its name ends with ("FistAttack" is tagged
// "Attack"). No transitions, so IsInTransition is false.
// AnimationCurve: linear between its keys (clamped outside them); a curve without keys is the identity.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal const float StateLength = 1f;

        // All mutable state in one object, so that a copy made by Instantiate gets its own (see State).
        sealed class Data
        {
            internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
            internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
            internal readonly List<string> layers = new List<string> { "Base Layer" };
            internal readonly Dictionary<int, string> stateOf = new Dictionary<int, string>();
            internal readonly Dictionary<int, float> startOf = new Dictionary<int, float>();

            internal Data Copy()
            {
                Data d = new Data();
                foreach (var kv in floats) d.floats[kv.Key] = kv.Value;
                foreach (var kv in bools) d.bools[kv.Key] = kv.Value;
                d.layers.Clear();
                d.layers.AddRange(layers);
                foreach (var kv in stateOf) d.stateOf[kv.Key] = kv.Value;
                foreach (var kv in startOf) d.startOf[kv.Key] = kv.Value;
                return d;
            }
        }

        Data data;
        int dataOwner;   // instance id of the animator data belongs to (Instantiate copies the fields as they are)

        Data State
        {
            get
            {
                if (dataOwner != GetInstanceID())
                {
                    data = data != null ? data.Copy() : new Data();
                    dataOwner = GetInstanceID();
                }
                return data;
            }
        }

        public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }

        public static int StringToHash(string name)
        {
            // FNV-1a over the UTF-8 bytes
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                h ^= b;
                h *= 16777619;
            }
            return (int)h;
        }

        public float GetFloat(string name)
        {
            float v;
            return State.floats.TryGetValue(name, out v) ? v : 0f;
        }
        public void SetFloat(string name, float value) { State.floats[name] = value; }
        public void SetBool(string name, bool value) { State.bools[name] = value; }

        public int GetLayerIndex(string layerName)
        {
            List<string> layers = State.layers;
            int i = layers.IndexOf(layerName);
            if (i >= 0) return i;
            layers.Add(layerName);
            return layers.Count - 1;
        }

        public bool HasState(int layerIndex, int stateID)
        {
            return layerIndex >= 0 && layerIndex < State.layers.Count;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Data d = State;
            if (layer < 0) layer = 0;
            if (layer >= d.layers.Count) return;
            float start = Time.time;
            if (!float.IsInfinity(normalizedTime) && !float.IsNaN(normalizedTime)) start -= normalizedTime * StateLength;
            d.stateOf[layer] = stateName;
            d.startOf[layer] = start;
        }

        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Data d = State;
            string name;
            if (!d.stateOf.TryGetValue(layerIndex, out name)) return new AnimatorStateInfo(null);
            if (Time.time - d.startOf[layerIndex] >= StateLength)
            {
                d.stateOf.Remove(layerIndex);
                d.startOf.Remove(layerIndex);
                return new AnimatorStateInfo(null);
            }
            return new AnimatorStateInfo(name);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        public bool IsName(string name) { return stateName != null && stateName == name; }
        public bool IsTag(string tag) { return stateName != null && !string.IsNullOrEmpty(tag) && stateName.EndsWith(tag, StringComparison.Ordinal); }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyList = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys)
        {
            keyList = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
            Array.Sort(keyList, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = keyList;
            if (k.Length == 0) return time;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
            {
                if (time <= k[i].time)
                {
                    float span = k[i].time - k[i - 1].time;
                    float t = span > 0f ? (time - k[i - 1].time) / span : 1f;
                    return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
                }
            }
            return k[k.Length - 1].value;
        }
    }
}
