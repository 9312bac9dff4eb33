// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service is reached. Placements are ready once
// Initialize is called; Show prints a line for the ad and reports it finished.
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
        internal static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("[ads] initialised for " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            if (initialized)
            {
                Debug.Log("[ads] playing ad " + placementId);
            }
            showOptions?.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
