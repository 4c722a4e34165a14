// Stand-in for Unity's Application and SystemInfo (headless engine stand-in, see README).
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Korean = 23,
        Unknown = 42
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class Application
    {
        // From the LANG environment variable: ko -> Korean, ja -> Japanese, else English.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ko", StringComparison.OrdinalIgnoreCase))
                {
                    return SystemLanguage.Korean;
                }
                if (lang.StartsWith("ja", StringComparison.OrdinalIgnoreCase))
                {
                    return SystemLanguage.Japanese;
                }
                return SystemLanguage.English;
            }
        }

        // No browser here: the URL is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // Ends the host's frame loop.
        public static void Quit()
        {
            EngineLoop.quitRequested = true;
        }

        // Called only to retry after a server connection error; the scene is not shipped, so there is nothing to reload.
        public static void LoadLevel(int index)
        {
            Debug.LogWarning("LoadLevel(" + index + "): the headless stand-in keeps the current scene.");
        }
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }
    }
}
