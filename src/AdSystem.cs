/*
 * Routes rewarded-video requests to one of two ad networks, Unity Ads or Vungle. Either network's
 * finish callback becomes a VideoAdCompleteEvent that records whether the view completed and which
 * object asked for it. The first AdSystem to start becomes the static instance that DisplayAdVideo
 * and both callbacks work through, so it must exist before any request. Game audio is muted while
 * an ad plays and unmuted in the callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdCompleteEvent
{
    public bool m_complete = false;
    public UnityEngine.Object m_sender = null;

    public VideoAdCompleteEvent (bool p_complete, UnityEngine.Object p_sender)
    {
        m_complete = p_complete;
        m_sender = p_sender;
    }
}

public class AdSystem : MonoBehaviour
{
    /// <summary>
    /// Counts requests so the network that gets first choice alternates.
    /// </summary>
    private static int _loopAd = 0;

    private static AdSystem _instance;

    /// <summary>
    /// Only one pending requester is held. A new request before the previous ad ends replaces it,
    /// and the earlier requester never receives its event.
    /// </summary>
    private UnityEngine.Object _sender;

    void Start ()
    {
        if (_instance == null)
        {
            _instance = this;
            Vungle.init ("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);
            NotificationSystem.Subscribe (this);
        }
    }

    void OnApplicationPause (bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause ();
        }
        else
        {
            Vungle.onResume ();
        }
    }

    private void OnEnable ()
    {
        Vungle.onAdFinishedEvent += HandleAdComplete;
    }

    private void OnDisable ()
    {
        Vungle.onAdFinishedEvent -= HandleAdComplete;
    }

    public static bool IsReadyAdVideo ()
    {
        return Advertisement.IsReady ("rewardedVideo") || Vungle.isAdvertAvailable ();
    }

    public static void DisplayAdVideo (UnityEngine.Object p_sender)
    {
        _instance._sender = p_sender;

        // Even counts prefer Unity Ads and odd counts prefer Vungle, each falling back to the
        // other. With both ready, requests 0, 1 and 2 go to Unity Ads, Vungle and Unity Ads. If
        // neither is ready, nothing is shown and no event is published, though the counter still
        // advances.
        if (Advertisement.IsReady ("rewardedVideo") && _loopAd % 2 == 0)
        {
            var options = new ShowOptions { resultCallback = _instance.HandleShowResult };
            Advertisement.Show ("rewardedVideo", options);
            AudioSystem.MuteAll (true);
        }
        else if (Vungle.isAdvertAvailable ())
        {
            Vungle.playAd (false, string.Empty, 6);
            AudioSystem.MuteAll (true);
        }
        else if (Advertisement.IsReady ("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = _instance.HandleShowResult };
            Advertisement.Show ("rewardedVideo", options);
            AudioSystem.MuteAll (true);
        }

        _loopAd++;
    }

    /// <summary>
    /// Vungle's finish callback. IsCompletedView decides whether requesters pay out.
    /// </summary>
    private void HandleAdComplete (AdFinishedEventArgs p_arg)
    {
        AudioSystem.MuteAll (false);
        NotificationSystem.Publish (new VideoAdCompleteEvent (p_arg.IsCompletedView, _sender));
    }

    private void HandleShowResult (ShowResult result)
    {
        AudioSystem.MuteAll (false);

        // Only Finished counts as complete. Skips and failures publish false so requesters can
        // ignore them.
        switch (result)
        {
        case ShowResult.Finished:
            Debug.Log ("The ad was successfully shown.");
            NotificationSystem.Publish (new VideoAdCompleteEvent (true, _sender));
            break;
        case ShowResult.Skipped:
            Debug.Log ("The ad was skipped before reaching the end.");
            NotificationSystem.Publish (new VideoAdCompleteEvent (false, _sender));
            break;
        case ShowResult.Failed:
            Debug.LogError ("The ad failed to be shown.");
            NotificationSystem.Publish (new VideoAdCompleteEvent (false, _sender));
            break;
        }
    }

}
