/*
 * Static helpers used across the game: lookups with fallbacks, and parsers that turn CSV, matrix
 * and key-value text assets into collections whose cells become int, float or string. Others
 * convert Unix epoch times, hash with MD5 to hex, dump collections to the Unity log, test UI hits,
 * round currency, copy fields by reflection and interpolate along a line at a given height. The
 * class keeps no state. Its methods are independent, except that readCommonDataCSV chains
 * loadCSVFromAssetBundle into readCSV and readDictionary uses isValidString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

public static class Utils
{
    /// <summary>
    /// Returns defaultValue only when the key is absent; a present key is returned as stored.
    /// </summary>
    public static T2 objectFromDict<T1,T2>(Dictionary<T1,T2> dict,T1 key,T2 defaultValue)
    {
        if (dict.ContainsKey (key))
        {
            return dict[key];
        }
        
        return defaultValue;
    }
    
    public static object objectFromHashtable (Hashtable hash,string key,object defaultValue)
    {
        if (hash.ContainsKey (key))
        {
            return hash[key];
        }
        
        return defaultValue;
    }
    
    /// <summary>
    /// The cast unboxes, so T must match the stored type exactly: readCSV stores "3" as int, and
    /// reading it with T as float throws InvalidCastException.
    /// </summary>
    public static T valueFromHashtable<T>(Hashtable hash,string key,T defaultValue)
    {
        if (hash.ContainsKey (key))
        {
            return (T)hash[key];
        }
        
        return defaultValue;
    }
    
    public static List<Dictionary<string, object>> readCSV_Dict(TextAsset csv)
    {
        List<Dictionary<string, object>> results = new List<Dictionary<string, object>>();
        
        // Splits on commas followed by an even number of quotes, that is, commas outside quoted
        // fields: a,"b,c",d gives a, "b,c" and d.
        string SPLIT_RE = @",(?=(?:[^\""]*\""[^\""]*\"")*(?![^\""]*\""))";
        string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
        char[] TRIM_CHARS = { '\"' };
        
        string[] lines = Regex.Split(csv.text, LINE_SPLIT_RE);
        
        // One line or less means no data rows after the header, so the result is empty.
        if(lines.Length <= 1) return results;
        
        var header = Regex.Split(lines[0], SPLIT_RE);
        for(var i=1; i < lines.Length; i++) {
            
            var values = Regex.Split(lines[i], SPLIT_RE);
            // Rows whose first cell is empty, such as a trailing blank line, are skipped.
            if(values.Length == 0 ||values[0] == string.Empty) continue;
            
            Dictionary<string, object> entry = new Dictionary<string, object>();
            // Cells beyond the header count are dropped, and a short row simply lacks the later
            // keys.
            for(var j=0; j < header.Length && j < values.Length; j++ ) {
                string value = values[j];
                // Strips the outer quotes and every backslash.
                value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", string.Empty);
                object finalvalue = value;
                int n;
                float f;
                // int is tried before float, so "12" becomes int 12 and "1.5" becomes float 1.5;
                // anything else stays a string.
                if(int.TryParse(value, out n)) {
                    finalvalue = n;
                } else if (float.TryParse(value, out f)) {
                    finalvalue = f;
                }
                entry[header[j]] = finalvalue;
            }
            results.Add (entry);
        }
        return results;
    }
    
    public static List<Hashtable> readCSV(TextAsset csv)
    {
        List<Hashtable> results = new List<Hashtable>();
        
        string SPLIT_RE = @",(?=(?:[^\""]*\""[^\""]*\"")*(?![^\""]*\""))";
        string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
        char[] TRIM_CHARS = { '\"' };
        
        string[] lines = Regex.Split(csv.text, LINE_SPLIT_RE);
        
        if(lines.Length <= 1) return results;
        
        var header = Regex.Split(lines[0], SPLIT_RE);
        for(var i=1; i < lines.Length; i++) {
            
            var values = Regex.Split(lines[i], SPLIT_RE);
            if(values.Length == 0 ||values[0] == string.Empty) continue;
            
            Hashtable entry = new Hashtable();
            for(var j=0; j < header.Length && j < values.Length; j++ ) {
                string value = values[j];
                value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS);
                // Unlike readCSV_Dict, backslashes survive here; the two-character sequence \n
                // becomes a newline and doubled quotes collapse to one.
                value = value.Replace("\\n", "\n");
                value = value.Replace("\"\"", "\"");
                object finalvalue = value;
                int n;
                float f;
                if(int.TryParse(value, out n)) {
                    finalvalue = n;
                } else if (float.TryParse(value, out f)) {
                    finalvalue = f;
                }
                entry[header[j]] = finalvalue;
            }
            results.Add (entry);
        }
        return results;
    }

    public static TextAsset loadCSVFromAssetBundle (string csvPath)
    {
        TextAsset textAsset = null;

        bool isEditor = true;
        if (isEditor)
        {
            // Resources.Load searches Resources folders; the as-cast gives null when nothing is
            // found or the asset is not a TextAsset.
            string path = "CommonData/" + csvPath;
            textAsset = Resources.Load(path) as TextAsset;
        }
        else
        {
            AssetBundle bundle = BundleLoader.current.bundles[kBundleType.commonData];
            string[] arr = csvPath.Split('/');
            // Only the last path segment plus .csv names the asset inside the bundle, so a/b/items
            // becomes items.csv.
            csvPath = arr[arr.Length - 1] + ".csv";
            Debug.Log(csvPath);
            textAsset = bundle.LoadAsset(csvPath) as TextAsset;
        }
        return textAsset;
    }
    
    public static List<Hashtable> readCommonDataCSV (string csvPath)
    {
        // Stays null, not an empty list, when the asset can't be loaded, so callers must check for
        // null.
        List<Hashtable> results = null;

        TextAsset textAsset = loadCSVFromAssetBundle(csvPath);

        if (textAsset != null)
            results = readCSV(textAsset);

        return results;
    }

    public static List<List<int>> readMatrix(TextAsset matrix)
    {
        List<List<int>> results = new List<List<int>>();
        
        // Blank lines are dropped, and a lone \r is not a separator here, unlike in the CSV
        // readers.
        string[] lines = matrix.text.Split(new string[]{"\r\n", "\n\r", "\n"}, StringSplitOptions.RemoveEmptyEntries);
        
        for (int i = 0; i < lines.Length; i++)
        {
            string[] arr = lines[i].Split(',');
            List<int> line = new List<int>();
            
            for (int j = 0; j < arr.Length; j++)
            {
                // Convert.ToInt32 throws FormatException on any non-integer cell, including an
                // empty one between two commas; "1,2\n3,4" gives [[1,2],[3,4]].
                int n = System.Convert.ToInt32(arr[j]);
                line.Add(n);
            }
            
            results.Add(line);
        }
        
        return results;
    }

    public static Dictionary<string, object> readDictionary(TextAsset csv)
    {
        Dictionary<string, object> results = new Dictionary<string, object>();
        string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";

        var lines = Regex.Split(csv.text, LINE_SPLIT_RE);

        if (lines.Length < 1) return results;

        for (int i = 0; i < lines.Length; i++)
        {
            var data = lines[i];
            if (isValidString(data))
            {
                // There is no header row: each non-empty line is key,value. Fields after the
                // second are ignored, a line without a comma throws IndexOutOfRangeException, and
                // a repeated key keeps its last value.
                var arr = data.Split(',');
                string key = arr[0];
                string valStr = arr[1];
                object finalVal = valStr;
                int n;
                float f;
                if (int.TryParse(valStr, out n))
                {
                    finalVal = n;
                }
                else if (float.TryParse(valStr, out f))
                {
                    finalVal = f;
                }
                results[key] = finalVal;
            }
        }

        return results;
    }

    public static ulong swapEndian32(ulong input)
    {
        // Reverses the four low bytes and drops anything above bit 31: 0x11223344 becomes
        // 0x44332211.
        return ((input & 0xff000000) >> 24) | ((input & 0x00ff0000) >> 8) | ((input & 0x0000ff00) << 8) | ((input & 0x000000ff) << 24);
    }

    public static DateTime utcSecondsToDate(double seconds)
    {
        // The epoch DateTime has unspecified kind, which ToLocalTime treats as UTC, so Unix
        // seconds become local time.
        return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(seconds).ToLocalTime();
    }

    public static DateTime localSecondsToDate(double seconds)
    {
        DateTime zeroDate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // No time zone conversion: the result is the epoch plus the seconds, with unspecified
        // kind.
        return zeroDate.AddSeconds(seconds);
    }

    public static DateTime timestampToDate(double timestamp)
    {
        // Same as utcSecondsToDate, but the input is in milliseconds.
        return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(timestamp).ToLocalTime();
    }

    public static List<int> jsonDataToIntList(JsonData data)
    {
        IList<JsonData> arr = data.ValueAsArray();
        List<int> results = new List<int>();
        for (int i = 0; i < arr.Count; i++)
        {
            results.Add(arr[i].ValueAsInt());
        }
        return results;
    }

    public static string md5Encrypt(string input)
    {
        MD5 md5Hash = new MD5CryptoServiceProvider();
        // ASCII encoding turns each non-ASCII character into '?', so such inputs hash as if they
        // contained question marks.
        byte[] data = Encoding.ASCII.GetBytes(input);
        byte[] hash = md5Hash.ComputeHash(data);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 writes two uppercase hex digits per byte, so the 16-byte hash becomes a
            // 32-character string; byte 10 writes 0A.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    public static void printByte(byte[] buffer, int readLen, string byteName)
    {
        string str = "printByte===>\n";
        if (byteName != null && byteName.Length > 0)
        {
            str += "Byte Name: " + byteName + "\n";
        }
        // readLen must not exceed buffer.Length.
        for (int i = 0; i < readLen; i++)
        {
            str += buffer[i].ToString("X2");
            str += ",";
        }
        // Drops the trailing comma left by the loop.
        str = str.Substring(0, str.Length - 1);
        Debug.Log(str);
    }

    public static void printAssetBundle(AssetBundle bundle, string bundleName)
    {
        string str = "printAssetBundle===>\n";
        if (bundleName != null && bundleName.Length > 0)
        {
            str += "BundleName Name: " + bundleName + "\n";
        }
        if (bundle != null)
        {
            // LoadAllAssets loads every asset in the bundle just to list it.
            object[] arr = bundle.LoadAllAssets();
            foreach (UnityEngine.Object obj in arr)
            {
                str += obj + "\n";
            }
        }
        Debug.Log(str);
    }

    public static void printHashtable(Hashtable hash, string hashName)
    {
        string str = "printHashtable===>\n";
        if (hashName != null && hashName.Length > 0)
        {
            str += "Hashtable Name: " + hashName + "\n";
        }
        if (hash != null)
        {
            foreach (DictionaryEntry d in hash)
            {
                str += d.Key + "=" + d.Value + "\n";
            }
        }
        Debug.Log(str);
    }
    
    public static void printDictionary<T1, T2>(Dictionary<T1, T2> dict, string dictName)
    {
        string str = "printDictionary===>\n";
        if (dictName != null && dictName.Length > 0)
        {
            str += "dictName Name: " + dictName + "\n";
        }
        if (dict != null)
        {
            foreach (KeyValuePair<T1, T2> d in dict)
            {
                str += d.Key + "=" + d.Value + "\n";
            }
        }
        Debug.Log(str);
    }

    public static void printArrayList(ArrayList list, string listName)
    {
        string str = "printArrayList===>\n";
        if (listName != null && listName.Length > 0)
        {
            str += "ArrayList Name: " + listName + "\n";
        }
        if (list != null)
        {
            foreach (object o in list)
            {
                str += o + "\n";
            }
        }
        Debug.Log(str);
    }

    public static void printList<T>(List<T> list, string listName)
    {
        string str = "printList===>\n";
        if (listName != null && listName.Length > 0)
        {
            str += "List Name: " + listName + "\n";
        }
        if (list != null)
        {
            foreach (T o in list)
            {
                str += o + "\n";
            }
        }
        Debug.Log(str);
    }
    
    public static bool isValidString (string str)
    {
        // Only null and empty count as invalid; whitespace-only strings pass.
        if (str == null)
        {
            return false;
        }
        if (str.Length == 0)
        {
            return false;
        }
        return true;
    }

    public static bool isTouchOnUI()
    {
        foreach (Touch touch in Input.touches)
        {
            // UICamera.Raycast stores its hit in UICamera.lastHit, which the next line reads. The
            // method returns true as soon as any touch lands on the UI layer.
            if (UICamera.Raycast(touch.position))
            {
                if (LayerMask.NameToLayer("UI") == UICamera.lastHit.collider.gameObject.layer)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool isMouseOnUI()
    {
        if (UICamera.Raycast(Input.mousePosition))
        {
            // 5 is the index of Unity's built-in UI layer, the same layer isTouchOnUI looks up by
            // name.
            if (UICamera.lastHit.collider.gameObject.layer == 5)
            {
                return true;
            }
        }
        return false;
    }

    public static void runAfterDelay(Action act, float delay)
    {
        if (act != null)
        {
            // The action runs on the main thread after delay via Loom; a null action is ignored.
            Loom.QueueOnMainThread(() =>
            {
                act();
            }, delay);
        }
    }

    public static int leftTimeToDiamond(long leftTime)
    {
        // Rounds up to whole units of 30: 61 gives 3, 60 gives 2 and 0 gives 0.
        int diamond = Mathf.CeilToInt(leftTime / 30f);
        return diamond;
    }

    public static long coinToDiamond(long coin)
    {
        // Rounds up per 1200: 1200 coins give 1 diamond and 1201 give 2.
        long diamond = Mathf.CeilToInt(coin / 1200f);
        return diamond;
    }

    public static long coinToCube(long coin)
    {
        // Rounds up per 600: 600 gives 1 and 601 gives 2.
        long cube = Mathf.CeilToInt(coin / 600f);
        return cube;
    }
    
    public static void propertyCopy(object src, object dst)
    {
        // Copies fields only, public or not, instance or static; properties are not touched.
        // Private fields declared in base classes are not returned by GetFields.
        var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        var dstFields = dst.GetType().GetFields(flags);
        var srcFields = src.GetType().GetFields(flags);
        foreach (var srcField in srcFields)
        {
            var dstField = dstFields.FirstOrDefault(field => field.Name == srcField.Name);
            // Needs the same name and exact same type; const fields are skipped because they can't
            // be set, and fields absent from dst are left alone.
            if (dstField != null && dstField.IsLiteral == false && srcField.FieldType == dstField.FieldType)
            {
                dstField.SetValue(dst, srcField.GetValue(src));
            }
        }
    }
    
    public static int getStrLength(string str)
    {
        if (String.IsNullOrEmpty(str))
        {
            return 0;
        }

        int length = 0;
        byte[] bytes = System.Text.Encoding.BigEndianUnicode.GetBytes(str);

        for (int i = 0; i < bytes.Length; ++i)
        {
            // UTF-16 big-endian puts each code unit's high byte first. Skipping it when zero makes
            // characters up to U+00FF count 1 and others count 2, so "a中" gives 1 + 2 = 3.
            if (bytes[i] == 0 && (i % 2 == 0)) continue;

            length++;
        }

        return length;
    }

    public static void openInAppWeb(string url)
    {
    }
    
    public static bool isMobileDevice()
    {
        // Only Android and iOS players count; the editor on any host returns false.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }
        return false;
    }

    public static Vector3 getPointOnLine_pp(Vector3 p1, Vector3 p2, float y, bool snip = false)
    {
        // Linear interpolation by height with t = (y - p1.y) / (p2.y - p1.y): p1 (0,0,0), p2
        // (2,4,6) and y 2 give t 0.5 and (1,2,3). Equal heights make the float division give
        // infinity or NaN.
        float x = p1.x + (p2.x - p1.x) * (y - p1.y) / (p2.y - p1.y);
        float z = p1.z + (p2.z - p1.z) * (y - p1.y) / (p2.y - p1.y);
        if (snip)
        {
            // snip rounds every coordinate, y included, to the nearest whole number.
            return new Vector3(Mathf.RoundToInt (x), Mathf.RoundToInt (y), Mathf.RoundToInt (z));
        }
        return new Vector3(x, y, z);
    }

    public static Vector3 getPointOnLine_vp(Vector3 v, Vector3 p, float y)
    {
        // Follows direction v from p down or up to height y: p (0,10,0), v (1,-1,0) and y 0 give
        // (10,0,0). A v.y of 0 makes the division give infinity or NaN.
        float x = p.x + v.x / v.y * (y - p.y);
        float z = p.z + v.z / v.y * (y - p.y);
        return new Vector3(x, y, z);
    }
}
