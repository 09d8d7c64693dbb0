using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Moves the boid across the screen according to the parameters set on BoidController.
/// </summary>
public class BoidFlocking : MonoBehaviour
{
	public Animator m_animator;
	public TrailRenderer m_trail;
	public Transform m_root;
	public Transform m_flip;
	public Renderer m_renderer;

	/// <summary>
	/// False until SetSetting has run, so a boid with no skin never captures.
	/// </summary>
	public bool CanCapture { get { return setting != null && setting.m_canCapture; } }
	
    internal Transform m_transform;
	internal BoidController controller;  // Reference to the owner
	internal Rigidbody2D m_rigidbody;
	internal Vector2 _separation = new Vector2();  // Cache separation
	internal bool m_hasTarget;
	internal SkinSetting setting;

	/// <summary>
	/// Shared registry of every boid with a skin; filled by SetSetting and emptied on destroy or
	/// release, so pooled objects don't linger in it.
	/// </summary>
	public static List<BoidFlocking> AllBoids = new List<BoidFlocking>();

	Vector3 _scale;
	float _orientation;
	Vector2 _randomize = new Vector2();
	Vector2 _center = new Vector2();
	Vector2 _velocity = new Vector2();
	Vector2 _target = new Vector2();  // One boid's target
	Vector2 _direction = new Vector2();  // Move toward a common direction
	Vector2 _steer = new Vector2();  // Combination of above
	Vector2 _rigidBodyVelocity = new Vector2();  // Cache rigidbody velocity
	float _wanderAngle;  // Cache the angle for calculating the circle movement
	Vector3 _randomizeCircle;  // Local variable cache
	Vector3 _displacement;  // Local variable cache

	float _flash;

	private void Awake()
	{
		// Set the initial variables
		_wanderAngle = UnityEngine.Random.Range(0f,360f);

		m_transform = transform;

		// Optional references fall back to this transform so later code never needs null checks on
		// them.
		if(m_root == null)
		{
			m_root = m_transform;
		}

		if(m_flip == null)
		{
			m_flip = m_transform;
		}
	}

	public void SetSetting(SkinSetting p_setting)
	{
		setting = p_setting;

		if(m_animator != null && setting.m_animator != null)
		{
			m_animator.runtimeAnimatorController = setting.m_animator;
			m_animator.CrossFade("Fish", 0f);
		}

		// Guarded so a pooled boid that gets a new skin is not listed twice.
		if(!AllBoids.Contains(this))
		{
			AllBoids.Add(this);
		}
	}

	void OnDestroy()
	{
		AllBoids.Remove(this);
	}

	public void Blink()
	{
		if(m_renderer != null)
		{
			// A fresh material instance so the flash shader value changes only this boid, not
			// every fish sharing the material.
			m_renderer.material = Instantiate(Game.Data.m_materialFishFlash);
		}

		if(Game.Data.m_feedbackCapture != null)
		{
			GameObject feedbackCapture = PoolManager.SpawnObject(Game.Data.m_feedbackCapture, m_transform.position, Quaternion.identity);
			ScoreIncrementDisplay display = feedbackCapture.GetComponent<ScoreIncrementDisplay>();
			if(display != null)
			{
				// The shown number is the player flock's size at the moment of capture.
				display.SetText("+" + BoidController.m_playerBoidController.m_boids.Count);
			}
			feedbackCapture.GetComponent<FollowTarget>().SetTarget(m_transform);
		}

		// Seconds of flash; UpdateFlash counts it down and also feeds it to the shader as the
		// flash amount.
		_flash = 0.7f;
	}

	public void OnEnable()
	{
		ResetTrail();
	}

	public void OnDisable()
	{
		DisableTrail();
	}

	/// <summary>
	/// The trail is collapsed first and restored 0.1 s later, so a teleported boid does not draw a
	/// streak across the screen.
	/// </summary>
	public void ResetTrail()
	{
		DisableTrail();
		Invoke("EnableTrail", 0.1f);
	}

	void DisableTrail()
	{
		if(m_trail != null)
		{
			m_trail.time = 0f;
		}
	}

	void EnableTrail()
	{
		if(m_trail != null)
		{
			m_trail.time = 1f;
		}
	}

	private void Update()
	{
		UpdateFlash();
		UpdatePos();
	}

	void UpdateFlash()
	{
		if(_flash > 0f && m_renderer != null)
		{
			_flash -= Time.deltaTime;
			m_renderer.material.SetFloat("_FlashAmount", _flash);
			// Once the flash ends the shared fish material is put back in place of the per-boid
			// instance.
			if(_flash <= 0f)
			{
				m_renderer.material = Game.Data.m_materialFish;
			}
		}
	}

	public void KillBoid()
	{
		if(setting.m_blood != null)
		{
			float dist = Vector3.Distance(m_transform.position, BoidController.m_playerBoidController.flockCenter);
			// Blood only spawns within m_distanceMin of the player flock, where it can be seen.
			if(dist < LevelGenerator.m_distanceMin)
			{
				var b = PoolManager.SpawnObject(Game.Data.m_blood, m_transform.position, Quaternion.identity);
				b.GetComponent<ParticleSystemRenderer>().material.SetTexture("_MainTex", setting.m_blood);
			}
		}
		DestroyBoid();
	}

	public void DestroyBoid()
	{
		if(controller != null)
		{
			controller.RemoveBoid(this);
		}
		// Removed here as well because a pool release need not destroy the object, so OnDestroy
		// may never run.
		AllBoids.Remove(this);
		PoolManager.ReleaseObject(gameObject);
	}

	void UpdatePos()
	{
		// Only update boid position if it has a controller
		if(controller != null)
		{
			if(controller.Speed > 0f)
			{
				// Get the boid's current velocity from the physics component
				_rigidBodyVelocity = m_rigidbody.velocity;
				// Rules applied to velocity
				_rigidBodyVelocity += steer() * Time.deltaTime;
				
				// Cache speed
				float speed = controller.Speed;
				// Clamps speed; e.g. velocity (30,40) with Speed 25 becomes (15,20).
				if( _rigidBodyVelocity.magnitude > speed)
				{
					_rigidBodyVelocity = _rigidBodyVelocity.normalized * speed;
				}
				// Don't change orientation when the objects are not moving
				if( _rigidBodyVelocity.magnitude > 2f )
				{
					// Cache the orientation
					_orientation = Mathf.Atan2(_rigidBodyVelocity.y, _rigidBodyVelocity.x) * Mathf.Rad2Deg;
					m_rigidbody.MoveRotation(_orientation);

					_scale = m_flip.localScale;
					// Headings pointing left mirror the sprite vertically so the fish is never
					// drawn upside down.
					if ( _orientation < -90f || _orientation > 90f)
					{
						_scale.y = -1;
					}
					else
					{
						_scale.y = 1;
					}
					m_flip.localScale = _scale;
				}

				// Set the velocity on the physics component
				m_rigidbody.velocity = _rigidBodyVelocity;
			}
			else
			{
				// A zero speed stops the boid outright instead of letting it drift.
				m_rigidbody.velocity = Vector2.zero;
			}
		}
	}

	/// <summary>
	/// Wander steering: a point on a circle ahead of the boid, whose angle moves randomly each
	/// frame, gives smooth meandering.
	/// </summary>
	void randomize()
	{
		if(controller != null && controller.coefRandomize > 0)
		{
			// Randomize coordinates using a circle
			_randomizeCircle = _rigidBodyVelocity.normalized * controller.randomizeCircleDistance;
			// Randomize the angle
			_wanderAngle += UnityEngine.Random.Range(-controller.randomizeAngleChange,controller.randomizeAngleChange);
			// Calculate displacement
			_displacement = Vector3.up * controller.randomizeCircleRadius;
			_displacement.x = Mathf.Cos(_wanderAngle * Mathf.Deg2Rad) * controller.randomizeCircleRadius;
			_displacement.y = Mathf.Sin(_wanderAngle * Mathf.Deg2Rad) * controller.randomizeCircleRadius;
			// Calculate the position around the circle
			_randomize.x = (_randomizeCircle.x + _displacement.x);
			_randomize.y = (_randomizeCircle.y + _displacement.y);
		}
	}

	void center()
	{
		if(controller != null && controller.coefCenter > 0)
		{
			// Move to center of the flocking
			_center = controller.flockCenter - transform.localPosition;
		}
	}

	void velocity()
	{
		if(controller != null && controller.coefVelocity > 0)
		{
			// Use the same velocity as the overall group
			_velocity.x = controller.flockVelocity.x - _rigidBodyVelocity.x;
			_velocity.y = controller.flockVelocity.y - _rigidBodyVelocity.y;
		}
	}

	void target()
	{
		// This method reads controller without a null check; steer() is only reached from
		// UpdatePos, which requires a controller.
		if(controller.m_target != null && controller.coefTarget > 0)
		{
			// Add a velocity towards the current target
			_target = controller.m_target.localPosition - transform.localPosition;
			// Calc distance and if > then...
			if(controller.threasholdTarget > 0f && _target.magnitude > controller.threasholdTarget)
			{
				_target = Vector2.zero;
			}
		}
		else
		{
			_target = Vector2.zero;
		}

		// Exposed so other code can tell whether this boid is currently pulled toward a target.
		m_hasTarget = _target.magnitude > 0f;
	}

	void direction()
	{
		if(controller != null && controller.coefDirection > 0)
		{
			_direction = controller.m_directionVector;
		}
	}

	/// <summary>
	/// Each rule keeps its last value when its coefficient is 0, but that product is then 0 so it
	/// has no effect.
	/// </summary>
	Vector2 steer()
	{
		randomize();
		center();
		velocity();
		target();
		direction();
		
		// _separation is written from outside this class; it is only read here.
		_steer = 
			  _center			* controller.coefCenter
			+ _velocity			* controller.coefVelocity
			+ _randomize		* controller.coefRandomize
			+ _separation		* controller.coefSeparation
			+ _direction		* controller.coefDirection;
		
		if(controller.m_target != null)
		{
			_steer += _target	* controller.coefTarget;
		}

		return _steer;
	}
}
