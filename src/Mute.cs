/*
 * Toggle button for music or sound-effect muting. It loads the saved flag at start, and each press
 * flips it, swaps the sprite (m_off while muted) and passes the new state to AudioSystem, which
 * saves it and publishes AudioMuteEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mute : MonoBehaviour
{
	public MuteType m_type;

	public Image m_image;

	public Sprite m_on;

	public Sprite m_off;

	private bool _mute;

	private void Start ()
	{
		_mute = m_type == MuteType.Music ? Game.User.m_musicMute : Game.User.m_sfxMute;
		UpdateDisplay ();
	}

	private void UpdateDisplay ()
	{
		m_image.sprite = _mute ? m_off : m_on;
	}

	public void SwitchMute ()
	{
		_mute = !_mute;

		UpdateDisplay ();

		if (m_type == MuteType.Music)
		{
			AudioSystem.MuteMusic (_mute);
		}
		else
		{
			AudioSystem.MuteSFX (_mute);
		}
	}
}
