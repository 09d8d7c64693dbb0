/*
 * Moves this object each frame to the given controller's flock center.
 */
using UnityEngine;

public class FollowBoidController : MonoBehaviour
{
	public BoidController m_boidController;

	Transform _transform;

	void Start ()
	{
		_transform = transform;
	}

	void Update ()
	{
		_transform.position = m_boidController.flockCenter;
	}
}
