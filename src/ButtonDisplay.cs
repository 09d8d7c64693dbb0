/*
 * Marks a button as available or unavailable by setting the Animator's Disable bool and swapping
 * its background and shadow sprites from Game.Data, with m_small choosing the smaller variants.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonDisplay : MonoBehaviour
{
    public Image m_background;
    public Image m_shadow;
    public bool m_small;

    private Animator _animator;
    /// <summary>
    /// Defaults to false, so the button shows as unavailable until SetEnable(true).
    /// </summary>
    private bool _enabled;

    public void SetEnable(bool p_enable)
    {
        _enabled = p_enable;

        UpdateDisplay();
    }

	void Start ()
    {
        _animator = GetComponent<Animator>();
        UpdateDisplay();
	}

    private void UpdateDisplay()
    {
        // _animator is fetched only in Start, so a SetEnable before Start changes only the
        // sprites; Start then applies the stored state to the Animator.
        if (_animator != null)
        {
            _animator.SetBool("Disable", !_enabled);
        }


        if(_enabled)
        {
            if(m_background != null)
            {
                m_background.sprite = m_small ? Game.Data.m_availableBackgroundSmall : Game.Data.m_availableBackground;
            }
            if(m_shadow != null)
            {
                m_shadow.sprite = m_small ? Game.Data.m_availableShadowSmall : Game.Data.m_availableShadow;
            }
        }
        else
        {
            if (m_background != null)
            {
                m_background.sprite = m_small ? Game.Data.m_unavailableBackgroundSmall : Game.Data.m_unavailableBackground;
            }
            if (m_shadow != null)
            {
                m_shadow.sprite = m_small ? Game.Data.m_unavailableShadowSmall : Game.Data.m_unavailableShadow;
            }
        }
    }
}
