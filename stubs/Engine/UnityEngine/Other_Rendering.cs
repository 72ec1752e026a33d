// Stand-in for UnityEngine's Renderer, MeshRenderer, LineRenderer, Material, Texture, Texture2D and RenderTexture.
// Nothing is drawn. A renderer holds one material (as a blank mesh does); reading material/materials gives the
// renderer its own copies, as Unity does. A material keeps its properties in dictionaries; a new one has the
// standard shader's main color "_Color" (white). A Texture2D holds its pixels in memory; since nothing is rendered,
// ReadPixels reads the cleared render target (opaque black). No image encoder: the PNG/JPG encoders are not
// reached in this project (ImageLoader's download path is never called) and throw.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material()
        {
            colors["_Color"] = Color.white;
        }

        internal Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<string, Color> kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public bool HasProperty(string name) { return colors.ContainsKey(name) || floats.ContainsKey(name); }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : default(Color);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        int matsOwner;   // instance id of the renderer mats were copied for (a copy made by Instantiate gets its own)

        public Material[] materials { get { return (Material[])Own().Clone(); } }

        public Material material
        {
            get { Material[] m = Own(); return m.Length > 0 ? m[0] : null; }
        }

        Material[] Own()
        {
            if (matsOwner != GetInstanceID())
            {
                Material[] copy = new Material[mats.Length];
                for (int i = 0; i < mats.Length; i++)
                    if (mats[i] != null) copy[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
                mats = copy;
                matsOwner = GetInstanceID();
            }
            return mats;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }
    }

    public class Texture : Object
    {
        internal int w, h;

        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            w = Math.Max(1, width);
            h = Math.Max(1, height);
            pixels = new Color[w * h];
        }

        // Outside the texture the coordinates wrap (the default Repeat wrap mode).
        public Color GetPixel(int x, int y)
        {
            x = ((x % w) + w) % w;
            y = ((y % h) + h) % h;
            return pixels[y * w + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            pixels[y * w + x] = color;
        }

        // Copies the source rectangle of the active render target (the screen when RenderTexture.active is null)
        // to (destX, destY). Nothing is ever drawn, so the target holds the cleared color.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int rw = (int)source.width, rh = (int)source.height;
            for (int y = 0; y < rh; y++)
                for (int x = 0; x < rw; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        // Uploads to the GPU in Unity; here the pixels are already where they are read from.
        public void Apply() { }

        public byte[] EncodeToPNG() { throw new NotSupportedException("The engine stand-in has no PNG encoder."); }
        public byte[] EncodeToJPG() { throw new NotSupportedException("The engine stand-in has no JPEG encoder."); }
    }
}
