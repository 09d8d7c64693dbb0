/*
 * Wraps registered transforms around the player flock. Twice a second, any element added with Add
 * that is more than m_distanceMax from the flock center on an axis is moved 2 × m_distanceMax back
 * across it. The static methods go through the instance set in Awake, so they need that Awake to
 * have run first. Transforms also registered with AddBoid get their boid's trail reset when
 * wrapped.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopPosition : MonoBehaviour
{
	static LoopPosition _instance;
	List<Transform> _elements;
	Dictionary<Transform, BoidFlocking> _boids;

	private void Awake()
	{
		_instance = this;
		_elements = new List<Transform>();
		_boids = new Dictionary<Transform, BoidFlocking>();
	}

	void Start ()
	{
		InvokeRepeating("Adjust", 0.5f, 0.5f);
	}

	public static void Add(Transform p_transform)
	{
		_instance._elements.Add(p_transform);
	}

	public static void AddBoid(Transform p_transform, BoidFlocking p_boid)
	{
		_instance._boids[p_transform] = p_boid;
	}

	public static void Remove(Transform p_transform)
	{
		_instance._elements.Remove(p_transform);
		_instance._boids.Remove(p_transform);
	}

	void Adjust()
	{
		for(int i=0; i<_elements.Count; i++)
		{
			Transform trans = _elements[i];
			Vector3 pos = trans.position;
			bool adjust = false;
			if(pos.x - BoidController.m_playerBoidController.flockCenter.x > LevelGenerator.m_distanceMax)
			{
				// With the center at x 0 and a max of 160, an element at x 170 moves to -150, back
				// inside the band.
				pos.x -= LevelGenerator.m_distanceMax * 2f;
				adjust = true;
			}
			else if(pos.x - BoidController.m_playerBoidController.flockCenter.x < -LevelGenerator.m_distanceMax)
			{
				pos.x += LevelGenerator.m_distanceMax * 2f;
				adjust = true;
			}

			if(pos.y - BoidController.m_playerBoidController.flockCenter.y > LevelGenerator.m_distanceMax)
			{
				pos.y -= LevelGenerator.m_distanceMax * 2f;
				adjust = true;
			}
			else if(pos.y - BoidController.m_playerBoidController.flockCenter.y < -LevelGenerator.m_distanceMax)
			{
				pos.y += LevelGenerator.m_distanceMax * 2f;
				adjust = true;
			}

			if(adjust)
			{
				BoidFlocking boid = null;
				// The boid's trail is reset before the move: its time drops to zero and is
				// restored 0.1 s later.
				_boids.TryGetValue(trans, out boid);
				if(boid != null)
				{
					boid.ResetTrail();
				}
				trans.position = pos;
			}
		}
	}

	private void OnDrawGizmos()
	{
		if(BoidController.m_playerBoidController != null)
		{
			Gizmos.DrawWireCube(BoidController.m_playerBoidController.flockCenter, new Vector3(LevelGenerator.m_distanceMin * 2f, LevelGenerator.m_distanceMin * 2f));
			Gizmos.DrawWireCube(BoidController.m_playerBoidController.flockCenter, new Vector3(LevelGenerator.m_distanceMax * 2f, LevelGenerator.m_distanceMax * 2f));
		}
	}
}
