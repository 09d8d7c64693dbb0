/*
 * When a collider enters this trigger, finds the registered boid whose root object is that
 * collider's object and whose m_foodChainIndex is strictly lower than m_except's. It then
 * publishes a kill event, takes the boid out of position wrapping, kills it and fires m_trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillBoidEvent
{
	public BoidFlocking m_boid;
	public bool m_isPlayer;

	public KillBoidEvent(BoidFlocking p_boid, bool p_isPlayer)
	{
		m_boid = p_boid;
		m_isPlayer = p_isPlayer;
	}
}

public class KillBoid : MonoBehaviour
{
	public UnityEngine.Events.UnityEvent m_trigger;
	public BoidFlocking m_except;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(m_except.setting != null)
		{
			BoidFlocking boid = BoidFlocking.AllBoids.Find(
				b => b.m_root.gameObject == other.gameObject 
				  && b.setting != null
				  && b.setting.m_foodChainIndex < m_except.setting.m_foodChainIndex);
			if(boid != null)
			{
				NotificationSystem.Publish(new KillBoidEvent(boid, boid.controller.m_isPlayer));
				LoopPosition.Remove(boid.m_transform);
				boid.KillBoid();
				if(m_trigger != null)
				{
					m_trigger.Invoke();
				}
			}
		}
	}
}
