// Stand-in for the Together.TGSDK ad SDK: no ad network; it has no ad to show unless a test's own call gives it one.
using System;
using System.Collections.Generic;

namespace Together
{
    public static class TGSDK
    {
        static readonly HashSet<string> ready = new HashSet<string>();

        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string, bool> AdCloseCallback;
        public static void Initialize(string appId) { }
        public static void PreloadAd() { }
        public static void SetDebugModel(bool debug) { }

        /// <summary>Only a test calls this: an ad becomes available for the scene.</summary>
        public static void GiveAd(string scene) { ready.Add(scene); }

        /// <summary>Takes back every ad given.</summary>
        public static void Reset() { ready.Clear(); AdShowFailedCallback = null; AdCloseCallback = null; }

        public static bool CouldShowAd(string scene) { return ready.Contains(scene); }

        /// <summary>Shows a given ad: it is used up and closes at once; without one, the failure callback runs.</summary>
        public static void ShowAd(string scene)
        {
            if (!ready.Remove(scene))
            {
                AdShowFailedCallback?.Invoke(scene, "no ad", "no ad");
                return;
            }
            AdCloseCallback?.Invoke(scene, "closed", true);
        }
    }
}
