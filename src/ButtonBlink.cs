/*
 * Copies two flags into the attached Animator's Facebook and Blink bools each time the object is
 * enabled and on every SetEnable call; blinking starts on from Awake.
 */
using UnityEngine;

public class ButtonBlink : MonoBehaviour
{
    private bool _enable;
    public bool m_isFacebook;

    // Use this for initialization
    void Awake()
    {
        _enable = true;
    }

    void OnEnable()
    {
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        Animator anim = GetComponent<Animator>();

        if (anim)
        {
            anim.SetBool("Facebook", m_isFacebook);
            anim.SetBool("Blink", _enable);
        }
    }

    public void SetEnable(bool p_enable)
    {
        _enable = p_enable;

        UpdateDisplay();
    }
}
