using UnityEngine;

// this script is attached to the pause screen to control displayed button
public class PauseDisplay : MonoBehaviour
{
    public GameObject m_missionCurrent;
    public GameObject m_missionNext;

    void Start()
    {
        NotificationSystem.Subscribe(this);
        this.UpdateDisplay();
    }

    public void HandleEvent(MissionStackUpdateEvent p_event)
    {
        this.UpdateDisplay();
    }

    void UpdateDisplay()
    {
        m_missionCurrent.SetActive(Game.User.MissionCurrent != null);
        // The next mission timer shows only when no mission is active and the wait has not
        // finished.
        m_missionNext.SetActive(Game.User.MissionCurrent == null && MissionSystem.RemainingTime > 0);
    }
}
