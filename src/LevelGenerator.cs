/*
 * Drives spawning. A non-delayed game start plays the timeline and, every ten seconds, tops up
 * three enemy controllers and the free-fish controller to their target counts, skipping while
 * paused or over. Pause events freeze or resume the timeline's "Level" state, and GenerateElement
 * places a pooled prefab at a random offset from the player flock.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelData
{
	public int m_price;
	public bool m_replace;
	public GameObject m_prefab;
	public string m_description;
	public float m_newFishRate = 5f;
}

public class LevelGenerator : MonoBehaviour
{
	public Animation m_timeline;
	public List<BoidController> m_enemies;
	public float m_numberPufferFish;
	public float m_numberBigFish;
	public float m_numberShark;
	public BoidController m_fishController;
	public float m_numberFreeFish;

	public static float m_distanceMin = 70f;
	public static float m_distanceMax = 160f;

	public void Start()
	{
		NotificationSystem.Subscribe(this);
	}

	public void HandleEvent(StartGameEvent p_event)
	{
		if(!p_event.m_delay)
		{
			m_timeline.Play();
			InvokeRepeating("CheckEnemies", 1f, 10f);
			InvokeRepeating("CheckFishes", 0f, 10f);
		}
	}

	public void HandleEvent(PauseEvent p_event)
	{
		if(p_event.m_resume)
		{
			m_timeline["Level"].speed = 1f;
			m_timeline.Play();
		}
		else
		{
			m_timeline["Level"].speed = 0f;
		}
	}

	void CheckFishes()
	{
		if(!GameController.IsPaused && !GameController.IsGameOver)
		{
			// The loop starts at the current count, so it makes one fish per missing slot; with 3
			// of 5 present it makes two.
			for(int i = m_fishController.m_boids.Count; i < m_numberFreeFish; i++)
			{
				SkinSetting skin = RandomSkin.GetRandom(false, false);

				// Generate mission skins no matter what
				if(Game.User.MissionCurrent != null 
				   && Game.User.MissionCurrent.Data.m_goal == MissionGoal.Action 
				   && Game.User.MissionCurrent.Data.m_conditionSkin 
				   && Random.Range(0, 3) == 0)
				{
					// The mission's skin is looked up by id; if none matches, the random skin is
					// kept.
					SkinSetting missionSkin = Game.Data.m_skins.Find(s => s.m_id == Game.User.MissionCurrent.m_conditionSkin);
					if(missionSkin != null)
					{
						skin = missionSkin;
					}
				}
				m_fishController.Generate(1, skin);
			}
		}
	}

	void CheckEnemies()
	{
		if(!GameController.IsPaused && !GameController.IsGameOver)
		{
			BoidController controller;

			// The order in m_enemies is fixed: index 0 takes the puffer count, 1 the big-fish
			// count and 2 the shark count, so the list needs at least three entries. Targets are
			// truncated to int, and the difference is passed to Generate even when it is negative.
			controller = m_enemies[0];
			controller.Generate((int)m_numberPufferFish - controller.m_boids.Count);

			controller = m_enemies[1];
			controller.Generate((int)m_numberBigFish - controller.m_boids.Count);

			controller = m_enemies[2];
			controller.Generate((int)m_numberShark - controller.m_boids.Count);
		}
	}

	public static Transform GenerateElement(GameObject p_prefab, bool p_excludeScreen)
	{
		float x = 0f;
		float y = 0f;
		if(p_excludeScreen)
		{
			// Cells 0 to 7 are the eight outer cells of a 3x3 grid; e.g. cell 4 gives positive x
			// and a y near the center.
			int cell = Random.Range(0, 8);
			// For example, cell 0 gives x between -160 and -70 and y between 70 and 160. Every
			// cell lies outside the inner 140-unit square but inside the outer 320-unit one.
			if(cell == 0 || cell == 3 || cell == 5)
			{
				x = Random.Range(-m_distanceMax, -m_distanceMin);
			}
			else if(cell == 1 || cell == 6)
			{
				x = Random.Range(-m_distanceMin, m_distanceMin);
			}
			else
			{
				x = Random.Range(m_distanceMin, m_distanceMax);
			}
			if(cell == 0 || cell == 1 || cell == 2)
			{
				y = Random.Range(m_distanceMin, m_distanceMax);
			}
			else if(cell == 3 || cell == 4)
			{
				y = Random.Range(-m_distanceMin, m_distanceMin);
			}
			else
			{
				y = Random.Range(-m_distanceMax, -m_distanceMin);
			}
		}
		else
		{
			// Without exclusion, any offset within ±m_distanceMax on both axes is possible,
			// including close to the flock center.
			x = Random.Range(-m_distanceMax, m_distanceMax);
			y = Random.Range(-m_distanceMax, m_distanceMax);
		}
		GameObject o = PoolManager.SpawnObject(p_prefab, new Vector3(BoidController.m_playerBoidController.flockCenter.x + x, BoidController.m_playerBoidController.flockCenter.y + y, 0f), Quaternion.identity);
		return o.transform;
	}
}
