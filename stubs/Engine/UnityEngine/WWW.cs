// Stand-in for UnityEngine's WWW and WWWForm: a real HTTP GET (or POST with body and headers) run on a background
// thread; a coroutine may yield it until isDone. file:// and plain paths read the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly string address;
        volatile bool done;
        volatile float progressValue;
        byte[] data = new byte[0];
        string errorText;
        Texture2D tex;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            address = url;
            Dictionary<string, string> h = headers != null ? new Dictionary<string, string>(headers) : null;
            Thread t = new Thread(() => Run(url, postData, h));
            t.IsBackground = true;
            t.Start();
        }

        void Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://") || (!url.Contains("://") && File.Exists(url)))
                {
                    string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                    data = File.ReadAllBytes(path);
                    return;
                }
                if (!url.Contains("://")) url = "http://" + url;   // no scheme: http, as Unity assumes
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = postData != null ? "POST" : "GET";
                req.Timeout = 30000;
                if (headers != null)
                    foreach (KeyValuePair<string, string> kv in headers)
                    {
                        if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = kv.Value;
                        else if (string.Equals(kv.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = kv.Value;
                        else if (string.Equals(kv.Key, "Accept", StringComparison.OrdinalIgnoreCase)) req.Accept = kv.Value;
                        else req.Headers[kv.Key] = kv.Value;
                    }
                if (postData != null)
                {
                    if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
                    req.ContentLength = postData.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)req.GetResponse(); }
                catch (WebException we)
                {
                    resp = we.Response as HttpWebResponse;
                    if (resp == null) throw;
                }
                using (resp)
                {
                    data = ReadAll(resp.GetResponseStream(), resp.ContentLength);
                    int code = (int)resp.StatusCode;
                    if (code >= 400) errorText = code + " " + resp.StatusDescription;
                }
            }
            catch (Exception e)
            {
                WebException we = e as WebException;
                errorText = we != null && we.Status == WebExceptionStatus.ConnectFailure ? "Cannot connect to destination host" : e.Message;
            }
            finally
            {
                progressValue = 1f;
                done = true;
            }
        }

        byte[] ReadAll(Stream s, long length)
        {
            MemoryStream ms = new MemoryStream();
            byte[] buf = new byte[16384];
            int n;
            while ((n = s.Read(buf, 0, buf.Length)) > 0)
            {
                ms.Write(buf, 0, n);
                if (length > 0) progressValue = Math.Min(0.99f, (float)ms.Length / length);
            }
            return ms.ToArray();
        }

        public override bool keepWaiting { get { return !done; } }
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public string error { get { return done ? errorText : null; } }
        public string text
        {
            get
            {
                if (!done) return "";
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        // The downloaded image as a texture of the size its PNG/JPEG header gives.
        public Texture2D texture
        {
            get
            {
                // Only the width and height come from the data, with 8 by 8 when no PNG or JPEG
                // header is found. The texture gets none of the image's pixels, unlike Unity,
                // which decodes the downloaded image.
                if (tex == null && done)
                {
                    int w, h;
                    if (!ImageSize(data, out w, out h)) { w = 8; h = 8; }
                    tex = new Texture2D(w, h);
                }
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                // Unity builds the bundle from the downloaded bytes, but this stub takes it only
                // from a file or folder at the address itself. A bundle fetched over http
                // therefore gives null.
                if (!done || errorText != null) return null;
                string path = address.StartsWith("file://") ? new Uri(address).LocalPath : address;
                return Directory.Exists(path) || File.Exists(path) ? AssetBundle.FromLocation(path) : null;
            }
        }

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public class WWWForm
    {
        // A fresh header set for a form post each time, as Unity gives.
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
