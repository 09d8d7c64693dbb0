/*
 * Shows the user's currency as formatted text at Start, unless m_disableInit is set, and again on
 * each CurrencyUpdateEvent, which also restarts the ScoreUp state instantly from its beginning.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyDisplay : MonoBehaviour
{
    public Animator m_animator;
    public Text m_text;

    public bool m_disableInit;

    void Start()
    {
        if (!m_disableInit)
            UpdateDisplay();

        NotificationSystem.Subscribe(this);
    }

    public void HandleEvent(CurrencyUpdateEvent p_event)
    {
        UpdateDisplay();
        m_animator.CrossFade("ScoreUp", 0, -1, 0);
    }

    private void UpdateDisplay()
    {
        m_text.text = Obdevel.Utils.FormatNumber(Game.User.m_currency);
    }

}
