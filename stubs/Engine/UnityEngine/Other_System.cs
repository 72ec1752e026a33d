// Stand-in for UnityEngine's SystemInfo, SystemLanguage and RuntimePlatform. The device id is stable: a hash of the
// machine, the user and the player's data folder (so two players with their own data folders are two devices).
// The enum members are those the code uses (with Unity's values), plus LinuxPlayer, the platform the stand-in runs
// as (EngineHost.Platform).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string source = Environment.MachineName + "|" + Environment.UserName + "|" + Application.persistentDataPath;
                using (SHA1 sha = SHA1.Create())
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(source))) sb.Append(b.ToString("x2"));
                    return sb.ToString();
                }
            }
        }

        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }
}
