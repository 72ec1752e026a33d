// Stand-in for UnityEngine's Application: data folders, version, platform, language, frame rate, Quit and OpenURL,
// set up by the host (EngineHost).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string dataFolder = Path.Combine(Path.GetTempPath(), "GamePlayerData");
        internal static string resourcesFolder = "Resources";

        public static string persistentDataPath { get { return dataFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(resourcesFolder, "StreamingAssets"); } }
        public static string version { get { return EngineHost.AppVersion; } }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                string two = c.TwoLetterISOLanguageName;
                if (two == "zh")
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string english = c.EnglishName;
                int cut = english.IndexOfAny(new[] { ' ', '(' });
                if (cut > 0) english = english.Substring(0, cut);
                SystemLanguage lang;
                if (Enum.TryParse(english, out lang) && Enum.IsDefined(typeof(SystemLanguage), lang)) return lang;
                return SystemLanguage.English;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit()");
            // Only logs and raises EngineHost.QuitRequested; Unity's Quit closes the player
            // itself.
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity opens it in the system browser.
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
