/*
 * Plays its sound key through its own AudioSource on Trigger, subject to the usual mute checks.
 */
using UnityEngine;

public class AudioEmitter : MonoBehaviour
{
	public AudioSource m_audioSource;

	public string m_key;

	public void Trigger ()
	{
		AudioSystem.PlaySFX (m_key, m_audioSource);
	}
}
