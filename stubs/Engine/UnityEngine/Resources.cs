// Stand-in for UnityEngine's Resources and TextAsset. Load reads text data (CSV, txt, json, bytes...) from the
// resources folder given to EngineHost.Init; prefabs and art the project does not hold come back as blank
// placeholders (see Placeholders). Loaded assets are cached by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        // A file under folder named path (without extension), any extension; the usual text ones first.
        internal static string FindFile(string folder, string path)
        {
            if (folder == null || path == null) return null;
            string basePath = Path.Combine(folder, path.Replace('\\', '/'));
            foreach (string ext in new[] { ".csv", ".txt", ".bytes", ".json", ".xml" })
                if (File.Exists(basePath + ext)) return basePath + ext;
            string dir = Path.GetDirectoryName(basePath);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(basePath) + ".*"))
                if (!f.EndsWith(".meta")) return f;
            return null;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object cached;
            if (cache.TryGetValue(path, out cached) && Object.IsAlive(cached)) return cached;
            Object o = LoadUncached(path);
            if (o != null) cache[path] = o;
            return o;
        }

        static Object LoadUncached(string path)
        {
            string file = TextAsset.FindFile(Application.resourcesFolder, path);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (file != null) return new TextAsset(last, File.ReadAllBytes(file));

            string first = path.IndexOf('/') > 0 ? path.Substring(0, path.IndexOf('/')) : path;
            if (first == "CommonData" || first == "Localization") return null;   // data that is not there
            if (first == "Sound") return Blank("UnityEngine.AudioClip", last);
            if (path.StartsWith("Atlas/Texture/") || path.Contains("/Textures/")) return Blank("UnityEngine.Texture2D", last);
            if (first == "BehaviorTree") return Blank("BehaviorDesigner.Runtime.ExternalBehaviorTree", last);

            // a prefab
            GameObject prefab = Placeholders.Build(last, Placeholders.PrefabComponent(last));
            // what the editor built into the prefab (by path or name) or the prefabs of a folder ("bundles/Weapon/Prefabs/"),
            // added by the host
            Action<GameObject> shape;
            if (EngineHost.Built.TryGetValue(path, out shape) || EngineHost.Built.TryGetValue(last, out shape)
                || EngineHost.Built.TryGetValue(path.Substring(0, path.Length - last.Length), out shape))
                shape(prefab);
            Debug.Log("[Engine] blank prefab for Resources/" + path);
            return prefab;
        }

        static Object Blank(string typeName, string name)
        {
            Type t = typeof(Object).Assembly.GetType(typeName, false);
            Object o = t != null ? Placeholders.BlankAsset(t) : null;
            if (o != null) o.name = name;
            return o;
        }
    }
}
