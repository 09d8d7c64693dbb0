/*
 * Eases a target transform each frame toward a point ahead of the player flock's center, or puts
 * it at the origin when there is no player flock.
 */
using UnityEngine;

public class CameraFocus : MonoBehaviour
{
	public bool m_dontDestroy;
	public float m_speed = 1f;
	public Transform m_target;

	Vector3 _velocity;
	Vector3 _newPosition;
	float _speed;
	float _anticipation = 1f;

	void Start()
	{
		if(m_dontDestroy)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	void Update ()
	{
		if(BoidController.m_playerBoidController != null)
		{
			// The look-ahead is the flock's heading scaled to the controller's speed, so a faster
			// flock moves the point further ahead.
			_velocity = BoidController.m_playerBoidController.flockVelocity.normalized * BoidController.m_playerBoidController.Speed;
			_newPosition = Vector3.Lerp(m_target.position, BoidController.m_playerBoidController.flockCenter + _velocity * _anticipation, Time.deltaTime * m_speed);
			_newPosition.z = -10f;
			m_target.position = _newPosition;
		}
		else
		{
			m_target.position = Vector3.zero;
		}
	}
}
