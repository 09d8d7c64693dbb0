/*
 * Swings a UI hint around a circle whose centre alternates between two horizontal offsets,
 * reversing direction at each switch. It hides while a popup shows, and a static call retires it.
 */
using UnityEngine;

public class ControlHint : MonoBehaviour
{
	static ControlHint Instance;

	public float m_speed = 10f;
	public float m_radius;
	public Animator m_animator;
	public RectTransform m_transform;

	Vector2 initialPos;
	
	float _angle;
	float _direction = 1f;
	Vector2 decal;
	float posX = -100f;

	void Start()
	{
		Instance = this;
		decal = Vector2.zero;
		initialPos = m_transform.anchoredPosition;
		NotificationSystem.Subscribe(this);
	}

	public void HandleEvent(PopupDisplayEvent p_event)
	{
		m_transform.gameObject.SetActive(false);
	}

	public void HandleEvent(PopupHideEvent p_event)
	{
		m_transform.gameObject.SetActive(true);
	}

	void Update ()
	{
		// Limits are -180 and 360
		_angle += Time.deltaTime * m_speed * _direction;

		if(_angle > 360f && _direction > 0f)
		{
			// Past 360 the angle is reflected, e.g. 365 becomes 175, the direction turns negative
			// and posX flips from -100 to 100, so the next loop is around the other centre.
			_angle = 180f - (_angle - 360f);
			_direction *= -1f;
			posX *= -1f;
		}
		else if(_angle < -180f && _direction < 0f)
		{
			// Below -180 the same mirror applies, e.g. -185 becomes 5 and the direction turns
			// positive again.
			_angle = -180f - _angle;
			_direction *= -1f;
			posX *= -1f;
		}

		// Calculate cos and sin
		decal.x = posX + Mathf.Cos(_angle * Mathf.Deg2Rad) * m_radius;
		decal.y = Mathf.Sin(_angle * Mathf.Deg2Rad) * m_radius;
		m_transform.anchoredPosition = initialPos + decal;
	}

	/// <summary>
	/// Instance is set only in Start, so this does nothing until a hint has started; otherwise the
	/// animator is enabled and the object is destroyed two seconds later.
	/// </summary>
	public static void Hide()
	{
		if(Instance != null && Instance.gameObject != null)
		{
			Instance.m_animator.enabled = true;
			Destroy(Instance.gameObject, 2f);
		}
	}
}
