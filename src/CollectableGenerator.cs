using System.Collections.Generic;
using UnityEngine;

public class GenerateCollectableEvent
{
	public Transform m_transform;

	public GenerateCollectableEvent(Transform p_transform)
	{
		m_transform = p_transform;
	}
}

public class CollectableGenerator : MonoBehaviour
{
	public GameObject m_prefab;
	public GameObject m_prefabGroup;
	public int m_number;
	public int m_numberGroup;
	public float m_distance;

	Transform _group;
	List<Transform> _collectables = new List<Transform>();
	bool _excludeScreen;
	Transform _transform;

	void Awake ()
	{
		NotificationSystem.Subscribe(this);

		_transform = transform;
	}

	public void HandleEvent(StartGameEvent p_event)
	{
		if(!p_event.m_delay)
		{
			// Generates at once and then every 30 seconds; a delayed start does not schedule it
			// here.
			InvokeRepeating("Generate", 0f, 30f);
		}
	}

	void Generate()
	{
		// Exclude adding object in view at the beginning of the game
		_excludeScreen = true;

		if(!GameController.IsGameOver && !GameController.IsPaused)
		{
			// If the group has no more collectables, destroy it
			if(_group != null && _group.childCount == 0)
			{
				Destroy(_group.gameObject);
				_group = null;
			}

			// Generate a new group if none is present
			if(_group == null)
			{
				// The GenerateElement function is used as a way to place object outside of the screen
				Transform group = LevelGenerator.GenerateElement(m_prefabGroup, _excludeScreen);
				for(int i=0; i<group.childCount; i++)
				{
					Transform child = group.GetChild(i);
					_collectables.Add(child);
					NotificationSystem.Publish(new GenerateCollectableEvent(child));
					LoopPosition.Add(child);    // Will be moved around the level
				}
				group.SetParent(_transform);
				_group = group;
			}

			// Add regular collectable to maintain a constant number of collectable spawning
			while(_collectables.Count < m_number)
			{
				Transform c = LevelGenerator.GenerateElement(m_prefab, _excludeScreen);
				c.SetParent(_transform);
				_collectables.Add(c);
				NotificationSystem.Publish(new GenerateCollectableEvent(c));
				LoopPosition.Add(c);    // Will be moved around the level
			}
		}

		_excludeScreen = true;
	}

	void Update ()
	{
		if(!GameController.IsGameOver && !GameController.IsPaused)
		{
			// Walks backwards because captured items are removed from the list during the loop.
			for(int i=_collectables.Count-1; i>=0; i--)
			{
				Transform collectable = _collectables[i];

				float distFlock = Vector3.Distance(BoidController.m_playerBoidController.flockCenter, collectable.position);
				// Cheap prefilter: only items within 50 units of the flock center are tested
				// against each boid.
				if(distFlock < 50f)
				{
					// Only check capture for player boids
					for(int j=0; j<BoidController.m_playerBoidController.m_boids.Count; j++)
					{
						Transform boid = BoidController.m_playerBoidController.m_boids[j].m_transform;
						float dist = Vector3.Distance(boid.position, collectable.position);
						if(dist < m_distance)
						{
							NotificationSystem.Publish(new CollectEvent());
							LoopPosition.Remove(collectable);
							_collectables.Remove(collectable);
							PoolManager.SpawnObject(Game.Data.m_feedbackCollect, collectable.position, Quaternion.identity);
							// Group children belong to the instantiated group and are destroyed;
							// single items go back to the pool.
							if(collectable.parent == _group)
							{
								Destroy(collectable.gameObject);
							}
							else
							{
								PoolManager.ReleaseObject(collectable.gameObject);
							}
							// A single boid touching an item is enough to collect it.
							break;
						}
					}
				}
			}
		}
	}
}
