/*
 * Sets m_text once on wake; unknown keys display as themselves.
 */
using UnityEngine;
using UnityEngine.UI;

using Obdevel;

public class Localize : MonoBehaviour {
	public Text m_text;
	public string m_key;

	void Awake () {
		m_text.text = LanguageManager.GetStringForKey(m_key);
	}
}
