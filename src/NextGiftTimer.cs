using UnityEngine;
using UnityEngine.UI;
using Obdevel;

public class NextGiftTimer : MonoBehaviour {
	/// <summary>
	/// The timer label.
	/// </summary>
	public Text m_text;
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start(){
		NotificationSystem.Subscribe(this);
		UpdateDisplay();
	}

    /// <summary>
    /// Updates the display.
    /// </summary>
    void UpdateDisplay(){

		// Nothing is hidden at zero; an overdue gift shows 0.
		int remaining=Mathf.Max(GiftSystem.RemainingTime, 0);
		if(m_text!=null){
			m_text.text=LanguageManager.GetStringForKey("gift.next").Replace("[T]",Obdevel.Utils.FormatTime(remaining));
		}
	}

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update(){
		UpdateDisplay();
	}
}
