/*
 * Rebuilds a list of mission rows under m_root from the player's missions. When no mission is held
 * and a next-mission time is set, it adds a countdown row. Each rebuild destroys the previous rows
 * and creates new ones. Rebuilds run at start and on success, progress and stack-update events.
 * Awake creates the lists that the first rebuild uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

// this script spawn the missions displayer
public class MissionStackDisplay : MonoBehaviour
{
    public GameObject m_prefabMission;
    public GameObject m_prefabNextMissionTimer;
    public Transform m_root;
    public UnityEngine.UI.Text m_title;
    public bool m_disableTitleHide;

    private List<GameObject> _stack;
    private List<MissionDataDisplay> _missions;

    private int _index;

    void Awake()
    {
        NotificationSystem.Subscribe(this);
        this._missions = new List<MissionDataDisplay>();
        this._stack = new List<GameObject>();
    }

    void Start()
    {
        this.UpdateDisplay();
    }

    public void HandleEvent(MissionSuccessEvent p_event)
    {
        this.UpdateDisplay();
    }

    public void HandleEvent(MissionStackUpdateEvent p_event)
    {
        this.UpdateDisplay();
    }

    public void HandleEvent(MissionUpdateEvent p_event)
    {
        this.UpdateDisplay();
    }

    void UpdateDisplay()
    {
        for (int i = 0; i < this._stack.Count; i++)
        {
            // Destroy takes effect at the end of the frame, so the old rows still exist while the
            // new ones are added.
            Destroy(this._stack[i]);
        }
        this._stack.Clear();
        this._missions.Clear();

        for (int i = 0; i < Game.User.m_missions.Count; i++)
        {
            Mission mission = Game.User.m_missions[i];

            GameObject newObj = Instantiate(m_prefabMission, Vector3.zero, Quaternion.identity, m_root);
            MissionDataDisplay missionDisplay = newObj.GetComponent<MissionDataDisplay>();
            missionDisplay.SetMission(mission);
            this._missions.Add(missionDisplay);

            this._stack.Add(newObj);
        }

        if (this.m_title != null)
        {
            // With no missions, the title stays visible only if m_disableTitleHide is set.
            this.m_title.gameObject.SetActive(m_disableTitleHide || this._stack.Count > 0);
            this.m_title.text = LanguageManager.GetStringForKey("title.mission");
        }

        if (Game.User.m_nextMissionTimestamp > 0 && this.m_prefabNextMissionTimer != null && Game.User.MissionCurrent == null)
        {
            // if the mission of the player as timer, spawn a display timer
            GameObject newObj = Instantiate(m_prefabNextMissionTimer, Vector3.zero, Quaternion.identity, m_root);
            // Kept in _stack so the next rebuild destroys it too. It is not a mission row, so it
            // is not added to _missions.
            this._stack.Add(newObj);
        }
    }
}
