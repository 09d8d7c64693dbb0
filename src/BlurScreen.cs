/*
 * Holds a static handle to one BlurOptimized effect so other code can switch it on or off. Each
 * Awake replaces the handle, and Activate does nothing before any instance has woken.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class BlurScreen : MonoBehaviour
{
	private static BlurScreen Instance;

	public BlurOptimized m_blur;

	private void Awake ()
	{
		Instance = this;
	}

	public static void Activate (bool p_activate)
	{
		if (Instance != null)
		{
			Instance.m_blur.enabled = p_activate;
		}
	}
}
