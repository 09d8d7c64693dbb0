/*
 * Plays the UI confirm sound on pointer down, or the back sound when m_negative is set, before any
 * click registers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AudioClick : MonoBehaviour, IPointerDownHandler
{
    public bool m_negative = false;

    public void OnPointerDown (PointerEventData ped)
    {
        AudioSystem.PlaySFX (m_negative ? "UIBack" : "UIOk");
    }
}
