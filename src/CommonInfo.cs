/*
 * Static helpers for the on-device image cache path, the app version stored in PlayerPrefs, and
 * localized weekday names.
 */
using UnityEngine;
using System.IO;

public class CommonInfo
{
    public static string appPersistentDataPath;
    public CommonInfo()
    {

    }
    /// <summary>
    /// Creates the folder on any call that finds it missing. The returned path ends with a slash,
    /// so a file name can be appended directly.
    /// </summary>
    public static string imageCachePath()
    {
        string path = Application.persistentDataPath + "/ImageCache/";
        if (Directory.Exists(path) == false) {
            Directory.CreateDirectory(path);
        }
        return path;
    }

    public static string getCachedVersion() {
        return PlayerPrefs.GetString("app version", "0.0.0.0");
    }

    /// <summary>
    /// Index 0 is Sunday and 6 is Saturday. A value of 7 or more returns an empty string before any
    /// lookup.
    /// </summary>
    static public string getWeekDayStr(int dayOfWeek) {
        string weekDayStr = string.Empty;
        if (dayOfWeek >= 7) {
            return weekDayStr;
        }

        string[] weekDays = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
        weekDayStr = Localization.Get(weekDays[dayOfWeek], true);
        return weekDayStr;
    }
}
