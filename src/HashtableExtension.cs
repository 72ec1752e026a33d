/*
 * Typed accessors for the non-generic Hashtable, plus a generic Dictionary lookup. Each getter
 * returns its default when the key is missing. When the stored value cannot be converted, the
 * getter logs the exception and also returns the default. The add methods accumulate a number
 * under a key and return the new total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class HashtableExtension
{
    /// <summary>
    /// The stored value must be a boxed int. A boxed long or any other type throws
    /// InvalidCastException from the unbox, and nothing catches it. If 5 is stored, adding 3 stores
    /// and returns 8. A missing key stores val itself.
    /// </summary>
    public static int addValueToInt(this Hashtable hash, string key, int val)
    {
        int retVal = 0;

        if (hash.ContainsKey(key) == true)
        {
            retVal = (int)hash[key];
            retVal = retVal + val;
            hash[key] = retVal;
        }
        else
        {
            retVal = val;
            hash[key] = retVal;
        }

        return retVal;
    }

    /// <summary>
    /// Same rule as addValueToInt, but the stored value must be a boxed long.
    /// </summary>
    public static long addValueToLong(this Hashtable hash, string key, long val)
    {
        long retVal = 0;

        if (hash.ContainsKey(key) == true)
        {
            retVal = (long)hash[key];
            retVal = retVal + val;
            hash[key] = retVal;
        }
        else
        {
            retVal = val;
            hash[key] = retVal;
        }

        return retVal;
    }

    /// <summary>
    /// A direct cast does no numeric conversion, so asking for long where an int is boxed fails, is
    /// logged, and returns defaultValue.
    /// </summary>
    public static T valueForKey<T>(this Hashtable hash, string key, T defaultValue)
    {
        T retVal = defaultValue;
        if (hash.ContainsKey(key) == true)
        {
            try
            {
                retVal = (T)hash[key];
            }
            catch (Exception ex)
            {
                Debug.LogError("valueForKey error:" + ex);
                retVal = defaultValue;
            }

        }
        return retVal;
    }

    /// <summary>
    /// A null stored value throws on ToString. The catch logs it and returns defaultValue.
    /// </summary>
    public static string strForKey(this Hashtable hash, string key, string defaultValue="")
    {
        string retVal = defaultValue;
        if (hash.ContainsKey(key) == true)
        {
            try
            {
                retVal = hash[key].ToString();
            }
            catch (Exception ex)
            {
                Debug.LogError("strForKey error:" + ex);
                retVal = defaultValue;
            }

        }
        return retVal;
    }

    /// <summary>
    /// Convert accepts numeric strings such as "42" and other numeric types. A double is rounded to
    /// the nearest integer, with ties going to the even one. A stored null converts to 0, not to
    /// defaultValue.
    /// </summary>
    public static int intForKey(this Hashtable hash, string key, int defaultValue=0)
    {
        int retVal = defaultValue;
        if (hash.ContainsKey(key) == true)
        {
            try
            {
                retVal = Convert.ToInt32( hash[key]);
            }
            catch (Exception ex)
            {
                Debug.LogError("intForKey error:" + ex);
                retVal = defaultValue;
            }

        }
        return retVal;
    }

    public static long longForKey(this Hashtable hash, string key, long defaultValue = 0)
    {
        long retVal = defaultValue;
        if (hash.ContainsKey(key) == true)
        {
            try
            {
                retVal = Convert.ToInt64(hash[key]);
            }
            catch (Exception ex)
            {
                Debug.LogError("longForKey error:" + ex);
                retVal = defaultValue;
            }

        }
        return retVal;
    }

    public static ulong ulongForKey(this Hashtable hash, string key, ulong defaultValue = 0)
    {
        ulong retVal = defaultValue;
        if (hash.ContainsKey(key) == true)
        {
            try
            {
                retVal = Convert.ToUInt64(hash[key]);
            }
            catch (Exception ex)
            {
                Debug.LogError("ulongForKey error:" + ex);
                retVal = defaultValue;
            }

        }
        return retVal;
    }

    public static float floatForKey(this Hashtable hash, string key, float defaultValue=0)
    {
        float retVal = defaultValue;
        if (hash.ContainsKey(key) == true)
        {
            try
            {
                retVal = Convert.ToSingle(hash[key]);
            }
            catch (Exception ex)
            {
                Debug.LogError("floatForKey error:" + ex);
                retVal = defaultValue;
            }

        }
        return retVal;
    }

    /// <summary>
    /// Convert.ToBoolean accepts "true" and "false" in any case. For numbers, any nonzero value
    /// gives true.
    /// </summary>
    public static bool boolForKey(this Hashtable hash, string key, bool defaultValue = false)
    {
        bool retVal = defaultValue;
        if (hash.ContainsKey(key) == true)
        {
            try
            {
                retVal = Convert.ToBoolean(hash[key]);
            }
            catch (Exception ex)
            {
                Debug.LogError("boolForKey error:" + ex);
                retVal = defaultValue;
            }

        }
        return retVal;
    }


    /// <summary>
    /// Same pattern as the Hashtable getters, but a typed dictionary needs no cast or conversion.
    /// </summary>
    public static T2 valueForKey<T1, T2>(this Dictionary<T1, T2> dict, T1 key, T2 defaultValue)
    {
        if (dict.ContainsKey(key) == true) {
            return dict[key];
        }
        return defaultValue;
    }
}
