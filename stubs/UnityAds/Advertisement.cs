// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): an ad service that is always ready;
// a shown ad reports a finished view to its result callback on the next frame.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.NextFrame(() =>
            {
                Console.WriteLine("[UnityAds] show " + placementId + " -> " + ShowResult.Finished);
                if (options != null && options.resultCallback != null)
                {
                    options.resultCallback(ShowResult.Finished);
                }
            });
        }
    }
}
