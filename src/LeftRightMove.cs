/*
 * Turns two held UI buttons into a steering angle. While one is pressed, the shared static angle
 * turns at m_angularSpeed scaled by game speed, and every frame the controller's direction vector
 * is rebuilt from that angle at the controller's speed. Game over hides both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftRightMove : MonoBehaviour
{
	public float m_angularSpeed = 150f;
	public BoidController m_boidController;

	bool _touchRight;
	bool _touchLeft;
	float _directionCoef;

	public static float _currentAngle = 0;
	
	public Sprite _active;
	public Sprite _inactive;

	public Image m_leftButton;
	public Image m_rightButton;

	void Start()
	{
		NotificationSystem.Subscribe(this);
		Reset();
	}

	public void HandleEvent(GameOverEvent p_event)
	{
		m_leftButton.gameObject.SetActive(false);
		m_rightButton.gameObject.SetActive(false);
	}

	public void Update()
	{
		UpdatePos(Time.deltaTime);
	}

	public void UpdatePos(float p_delta)
	{
		if(_directionCoef != 0f)
		{
			// A clockwise coefficient of 1 lowers the angle. The result is wrapped into [0, 360):
			// C# % keeps the sign, so -5 stays -5 and then becomes 355.
			_currentAngle -= _directionCoef * m_angularSpeed * p_delta * GameController.SpeedCoef;
			_currentAngle %= 360f;
			if(_currentAngle < 0f)
			{
				_currentAngle += 360f;
			}
		}

		m_boidController.m_directionVector = new Vector3(
			Mathf.Cos(_currentAngle * Mathf.Deg2Rad) * m_boidController.Speed, 
			Mathf.Sin(_currentAngle * Mathf.Deg2Rad) * m_boidController.Speed,
			0f
		);
	}

	void Reset()
	{
		_directionCoef = 0f;
		m_leftButton.sprite = _inactive;
		m_rightButton.sprite = _inactive;
	}

	void UpdateCoef(bool p_clockwise)
	{
		if (p_clockwise)
		{
			_directionCoef = 1f;
			m_leftButton.sprite = _inactive;
			m_rightButton.sprite = _active;
		}
		else
		{
			_directionCoef = -1f;
			m_leftButton.sprite = _active;
			m_rightButton.sprite = _inactive;
		}
	}

	public void OnPointerDown(bool p_clockwise)
	{
		if(p_clockwise)
		{
			_touchRight = true;
		}
		else
		{
			_touchLeft = true;
		}
		UpdateCoef(p_clockwise);
	}

	public void OnPointerUp(bool p_clockwise)
	{
		if(p_clockwise)
		{
			_touchRight = false;
		}
		else
		{
			_touchLeft = false;
		}
		// If both buttons were held, releasing one hands steering to the other instead of
		// stopping.
		if(_touchRight)
		{
			UpdateCoef(true);
		}
		else if(_touchLeft)
		{
			UpdateCoef(false);
		}
		else
		{
			Reset();
		}
	}
}
