/*
 * Shows the time left until the next mission, and lets the player skip the wait by watching a
 * video ad. The text is rebuilt every frame. A completed ad sent by this component sets the
 * next-mission time to now, which MissionSystem.Update then treats as expired and uses to hand out
 * a mission.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdevel;

public class NextMissionTimer : MonoBehaviour
{
    public Text m_text;

    void Start()
    {
        NotificationSystem.Subscribe(this);
        this.UpdateDisplay();
    }

    void UpdateDisplay()
    {
        // 0 once the time is past or no timer is set.
        int nextMissionTime = Mathf.Max(MissionSystem.RemainingTime, 0);
        // display next timer trough the text element
        if (this.m_text != null)
        {
            // Replaces the [T] placeholder with the formatted remaining seconds.
            this.m_text.text = LanguageManager.GetStringForKey("mission.next").Replace("[T]", Utils.FormatTime(nextMissionTime));
        }
    }

    void Update()
    {
        this.UpdateDisplay();
    }

    public void WatchAd()
    {
        AdSystem.DisplayAdVideo(this);
    }

    public void HandleEvent(VideoAdCompleteEvent p_event)
    {
        if (p_event.m_sender == this && p_event.m_complete)
        {
            // Setting the timestamp to now makes it count as passed on MissionSystem's next
            // Update.
            Game.User.m_nextMissionTimestamp = Utils.Timestamp();
            NotificationSystem.Publish(new MissionStackUpdateEvent());
            NotificationSystem.Publish(new WatchAdEvent(AdType.NewMission));
        }
    }
}
