// Stand-in for the Vungle ads SDK: an ad service that is always ready; a played ad raises
// onAdFinishedEvent with a completed view on the next frame.
using System;

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
        Console.WriteLine("[Vungle] init");
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }

    public static bool isAdvertAvailable()
    {
        return true;
    }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        UnityEngine.Engine.NextFrame(() =>
        {
            Console.WriteLine("[Vungle] play ad -> completed view");
            Action<AdFinishedEventArgs> handler = onAdFinishedEvent;
            if (handler != null)
            {
                handler(new AdFinishedEventArgs { IsCompletedView = true });
            }
        });
    }
}
