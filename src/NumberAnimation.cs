using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NumberAnimation : MonoBehaviour
{
	public Text m_text;
	int m_value;
	int m_currentValue;
	int m_newValue;
	float m_duration;

	System.Action _endAction;

	/// <summary>
	/// Shows the start value at once; it animates only after the delay, or when TriggerAnimation is
	/// called by hand if the delay is 0.
	/// </summary>
	public void Init(int p_value, int p_newValue, float p_duration, float p_delay = 0f)
	{
		m_value = p_value;
		m_currentValue = m_value;
		m_newValue = p_newValue;
		m_duration = p_duration;
		m_text.text = m_currentValue.ToString();

		if(p_delay > 0f)
		{
			// Invoke calls only a method without parameters, so a delayed start runs with no end action.
			Invoke("TriggerDelayedAnimation", p_delay);
		}
	}

	void TriggerDelayedAnimation()
	{
		TriggerAnimation();
	}

	public void TriggerAnimation(System.Action p_endAction = null)
	{
		_endAction = p_endAction;
		StartCoroutine(Animate());
	}

	IEnumerator Animate()
	{
		float time = 0f;

		while(time < m_duration)
		{
			// Clamped so the last step lands exactly on m_newValue; a zero duration skips the loop
			// and the value is set after it.
			time = Mathf.Min(time + Time.deltaTime, m_duration);
			// Truncated toward zero; e.g. from 0 to 10, halfway through shows 5.
			int value = (int)Mathf.Lerp(m_value, m_newValue, time / m_duration);
			if(m_currentValue != value)
			{
				m_currentValue = value;
				m_text.text = m_currentValue.ToString();
			}
			yield return new WaitForEndOfFrame();
		}
		m_currentValue = m_newValue;
		m_text.text = m_currentValue.ToString();

		if(_endAction != null)
		{
			_endAction();
		}
	}
}
