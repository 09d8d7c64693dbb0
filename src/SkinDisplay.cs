/*
 * Applies a skin's animator controller to m_animator, using the UI controller when m_UI is set. A
 * null controller on the skin leaves the current one in place. SetSkin must run first when
 * m_animator is assigned.
 */
using UnityEngine;

public class SkinDisplay : MonoBehaviour {
    public Animator m_animator;
    public bool m_UI;
    private SkinSetting _skin;
    private Color _tintColor;
	
    public void SetSkin(SkinSetting p_skin)
    {
        this._skin = p_skin;
        UpdateDisplay();
    }

    public void SetTintColor(Color p_color)
    {
        this._tintColor = p_color;
        UpdateDisplay();
    }

	void UpdateDisplay () {
        if (m_animator != null)
        {
            if (m_UI == false && _skin.m_animator != null)
            {
                m_animator.runtimeAnimatorController = _skin.m_animator;
            }
            else if (m_UI == true && _skin.m_animatorUI != null)
            {
                m_animator.runtimeAnimatorController = _skin.m_animatorUI;
            }
        }
	}
}
