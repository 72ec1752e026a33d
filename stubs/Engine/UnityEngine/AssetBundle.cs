// Stand-in for UnityEngine's AssetBundle: a bundle is a folder (or a single file) on disk; LoadAsset reads a file
// from it as a TextAsset, by name without extension. A missing bundle loads blank.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string location;
        AssetBundle(string location) { this.location = location; name = Path.GetFileName(location); }

        public static AssetBundle LoadFromFile(string path)
        {
            // a bundle the project does not hold is missing art: a blank one, holding nothing
            if (!Directory.Exists(path) && !File.Exists(path)) Debug.Log("[Engine] blank asset bundle for " + path);
            return new AssetBundle(path);
        }

        internal static AssetBundle FromLocation(string path) { return new AssetBundle(path); }

        public Object LoadAsset(string assetName)
        {
            if (!Directory.Exists(location)) return null;
            string file = TextAsset.FindFile(location, assetName);
            if (file == null)
            {
                // asset names are matched by file name anywhere in the bundle
                foreach (string f in Directory.GetFiles(location, Path.GetFileName(assetName) + ".*", SearchOption.AllDirectories))
                    if (!f.EndsWith(".meta")) { file = f; break; }
            }
            return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }

        public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName) as T; }

        public Object[] LoadAllAssets()
        {
            List<Object> list = new List<Object>();
            if (Directory.Exists(location))
                foreach (string f in Directory.GetFiles(location, "*", SearchOption.AllDirectories))
                    if (!f.EndsWith(".meta")) list.Add(new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f)));
            return list.ToArray();
        }
    }
}
