/*
 * Slides a bar down from the top of the screen to show either a text message or the current
 * mission, then slides it back. The static DisplayMessage and DisplayMission fill one of two
 * roots, snap the bar to its offset height (80 for a message, 128 for a mission) when the kind
 * changes, and set a target height of 0 and a countdown. Update eases the bar toward the target
 * while the countdown runs. When the countdown ends, Update makes the offset height the new target
 * and runs one more countdown for the way back.
 */
using UnityEngine;
using UnityEngine.UI;

// this script is attached to the infoBar to display information on the top of the screen
public class InfoBar : MonoBehaviour
{
    /// <summary>
    /// Set in Start; until then both static display calls do nothing.
    /// </summary>
    static InfoBar Instance;

    public GameObject m_rootMessage;
    public GameObject m_rootMission;

    public MissionDataDisplay m_missionDisplay;

    public Animator m_animator;
    public Text m_text;

    public GameObject m_success;
    public GameObject m_fail;

    private float _yTarget;
    private float _time;
    private RectTransform _transform;
    private Vector2 _pos;

    InfoType _type;

    void Start()
    {
        Instance = this;
        _transform = GetComponent<RectTransform>();
    }

    // show the global message in the info bar
    public static void DisplayMessage(string p_message, InfoIcon p_info = InfoIcon.None)
    {
        if (Instance != null)
        {
            Instance.m_rootMission.SetActive(false);
            Instance.m_rootMessage.SetActive(true);

            Instance.m_text.text = p_message;

            if (Instance.m_success != null)
            {
                Instance.m_success.SetActive(p_info == InfoIcon.Success);
            }

            if (Instance.m_fail != null)
            {
                Instance.m_fail.SetActive(p_info == InfoIcon.Fail);
            }

            // The bar snaps to its offset only when the kind changes. A repeated call of the same
            // kind leaves the bar where it is and only restarts the countdown and target.
            if (Instance._type != InfoType.Message)
            {
                Instance._type = InfoType.Message;
                Instance._pos = Instance._transform.anchoredPosition;
                Instance._pos.y = 80;
                Instance._transform.anchoredPosition = Instance._pos;
            }

            Instance._time = 3f;
            Instance._yTarget = 0f;
        }
    }

    public static void DisplayMission(float p_time = 2f)
    {
        if (Instance != null)
        {
            Instance.m_rootMission.SetActive(true);
            Instance.m_rootMessage.SetActive(false);

            Instance.m_missionDisplay.SetMission(Game.User.MissionCurrent);

            if (Instance._type != InfoType.Mission)
            {
                Instance._type = InfoType.Mission;
                Instance._pos = Instance._transform.anchoredPosition;
                Instance._pos.y = 128;
                Instance._transform.anchoredPosition = Instance._pos;
            }

            Instance._time = p_time;
            Instance._yTarget = 0f;
        }
    }

    // update the posiiton and timer of the infoBar
    void Update()
    {
        if (_time > 0f)
        {
            _pos = _transform.anchoredPosition;
            // Moves a fixed fraction of the remaining distance each frame. At 60 frames per second
            // the factor is about 0.083, so going from 80 toward 0 the first frame lands near
            // 73.3.
            _pos.y = Mathf.Lerp(_pos.y, _yTarget, 5f * Time.deltaTime);
            _transform.anchoredPosition = _pos;

            _time -= Time.deltaTime;
            if (_time <= 0f)
            {
                // The countdown is restarted once to carry the slide back to the offset height.
                // When it ends again, the bar stops moving.
                _time = 3f;
                _yTarget = _type == InfoType.Mission ? 128 : 80;
            }
        }
    }
}
