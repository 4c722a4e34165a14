// Stand-in for Unity Ads (headless engine stand-in, see README): supported, ready after Initialize, and every ad "plays" to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string zoneId)
        {
            return isInitialized;
        }

        public static void Show()
        {
            Show(null, null);
        }

        // Nothing to show: the result goes straight to the callback.
        public static void Show(string zoneId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
            }
        }

        internal static void Clear()
        {
            isInitialized = false;
        }
    }
}
