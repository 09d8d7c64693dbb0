/*
 * Manages one flock of boids, spawning them from pooled prefabs and tracking which boids belong to
 * it. Generate, RemoveBoid and SearchCapture keep m_boids, each boid's controller field and its
 * transform parent in step. For the player's flock, Update recomputes every frame the centre, mean
 * velocity and per-boid separation vectors. Awake must run before Start so the cached transform
 * and static player reference exist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Published once for each boid that Generate creates.
/// </summary>
public class GenerateBoidEvent
{
    public BoidFlocking m_boid;

    public GenerateBoidEvent (BoidFlocking p_boid)
    {
        m_boid = p_boid;
    }
}

/// <summary>
/// Published when SearchCapture moves a boid into this flock.
/// </summary>
public class CaptureEvent {
    public BoidFlocking m_boid;

    public CaptureEvent (BoidFlocking p_boid) {
        m_boid = p_boid;
    }
}

public class BoidController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by a controller whose m_isPlayer is true; a later player controller would
    /// overwrite it.
    /// </summary>
    public static BoidController m_playerBoidController;
    internal List<BoidFlocking> m_boids = new List<BoidFlocking>();
    /// <summary>
    /// Scaled by the global speed coefficient; for example, 30 × 0.5 gives 15.
    /// </summary>
    public float Speed { get { return m_maxVelocity * GameController.SpeedCoef; } }

    public SkinSetting m_defaultBoidSetting;

    public int m_defaultFlockSize = 20;

    public bool m_isPlayer;

    public float coefCenter = 1f;
    public float coefTarget = 1f;
    public float coefVelocity = 1f;
    public float coefRandomize = 1f;
    public float coefSeparation = 1f;
    public float threasholdTarget = 1f;
    public float threasholdSeparation = 1f;
    public float m_maxVelocity = 30f;

    [Space]
    public float coefDirection;
    [Space]
    public float randomizeAngleChange = 10f;
    public float randomizeCircleDistance = 1f;
    public float randomizeCircleRadius = 1f;

    [Space]
    internal Vector3 m_directionVector;

    public Transform m_target = null;

    internal Vector3 flockCenter;
    internal Vector3 flockVelocity;

    private Transform _transform;

    public void Awake()
    {
        _transform = transform;
        if (m_isPlayer)
        {
            m_playerBoidController = this;
        }
    }

    private void Start()
    {
        NotificationSystem.Subscribe(this);

        if (m_isPlayer)
        {
            PoolManager.WarmPool(Game.Data.m_feedbackCapture, 4);
            PoolManager.WarmPool(Game.Data.m_blood, 4);
            PoolManager.WarmPool(Game.Data.m_feedbackCollect, 8);
            PoolManager.WarmPool(m_defaultBoidSetting.m_prefab, 16);

            SkinSetting setting = Game.User.SkinSelected;
            // Falls back to a random skin when the user has none selected.
            if (setting == null)
                setting = RandomSkin.GetRandom(false, false);

            Generate(m_defaultFlockSize, setting);
        }
        else if (m_defaultBoidSetting != null)
        {
            PoolManager.WarmPool(m_defaultBoidSetting.m_prefab, m_defaultFlockSize);
        }
    }

    public void RemoveAll()
    {
        // Walks backwards so indices stay valid if DestroyBoid removes the boid from m_boids, as
        // RemoveBoid does.
        for (int i = m_boids.Count - 1; i >= 0; i--)
        {
            m_boids[i].DestroyBoid();
        }
    }

    public void HandleEvent(GameOverEvent p_event) {
        m_target = null;
    }

    public void Generate(int p_count, SkinSetting p_setting)
    {
        for (int i = 0; i < p_count; i++)
        {
            Transform boidTransform = LevelGenerator.GenerateElement(p_setting.m_prefab, true);
            var boid = boidTransform.gameObject.GetComponent<BoidFlocking>();
            boid.m_rigidbody = boidTransform.gameObject.GetComponent<Rigidbody2D>();
            boid.SetSetting(p_setting);

            // Parenting must come first because the player branch sets localPosition relative to
            // this transform.
            boidTransform.parent = _transform;

            if (m_isPlayer)
            {
                // Player boids spawn within ±1 of the current flock centre and get no velocity
                // here. Other boids get a random direction times Speed, up to about 1.41 × Speed
                // in magnitude.
                boid.m_transform.localPosition = flockCenter + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            }
            else
            {
                boid.m_rigidbody.velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * Speed;
            }

            boid.controller = this;
            m_boids.Add(boid);

            NotificationSystem.Publish(new GenerateBoidEvent(boid));

            if (!m_isPlayer)
            {
                // Only non-player boids are registered with LoopPosition, with AddBoid added when
                // the boid has a trail.
                LoopPosition.Add(boid.m_transform);

                if (boid.m_trail != null)
                    LoopPosition.AddBoid(boid.m_transform, boid);
            }
        }
    }

    public void Generate(int p_count) {
        Generate(p_count, m_defaultBoidSetting);
    }

    public void RemoveBoid(BoidFlocking p_boid)
    {
        // Detaches the boid from this flock and from the global AllBoids list, so SearchCapture no
        // longer sees it.
        p_boid.controller = null;
        m_boids.Remove(p_boid);
        BoidFlocking.AllBoids.Remove(p_boid);
    }

    private void Update()
    {
        if (m_isPlayer)
        {
            // Only the player's flock computes these aggregates, and an empty flock skips the
            // division below.
            if (m_boids.Count > 0)
            {
                flockCenter = Vector3.zero;
                flockVelocity = Vector3.zero;

                for (int i = 0; i < m_boids.Count; i++)
                {
                    BoidFlocking boid = m_boids[i];

                    // Boids without a rigidbody add nothing to the sums but are still counted in
                    // the divisor.
                    if (boid.m_rigidbody != null)
                    {
                        flockCenter += boid.m_transform.localPosition;

                        flockVelocity.x += boid.m_rigidbody.velocity.x;
                        flockVelocity.y += boid.m_rigidbody.velocity.y;

                        int nearby = 0;
                        boid._separation = Vector2.zero;

                        if (coefSeparation > 0)
                        {
                            // This pass is quadratic: each boid compares world positions with
                            // every other member of the flock.
                            for (int j = 0; j < m_boids.Count; j++)
                            {
                                if (i != j)
                                {
                                    BoidFlocking other = m_boids[j];
                                    float distance = Vector3.Distance(boid.m_transform.position, other.m_transform.position);

                                    if (distance < threasholdSeparation)
                                    {
                                        boid._separation.x += (other.m_transform.position.x - boid.m_transform.position.x);
                                        boid._separation.y += (other.m_transform.position.y - boid.m_transform.position.y);
                                        nearby++;
                                    }
                                }
                            }

                            // Negating the summed offsets points the vector away from close
                            // neighbours. For example, neighbours at (1,0) and (0,1) sum to (1,1),
                            // become (-1,-1), then average to (-0.5,-0.5).
                            boid._separation *= -1;

                            if (nearby > 0)
                                boid._separation /= nearby;
                        }
                    }
                }

                flockCenter /= m_boids.Count;
                flockVelocity /= m_boids.Count;

                SearchCapture();
            }
        }
    }

    private void SearchCapture()
    {
        for (int i = 0; i < BoidFlocking.AllBoids.Count; i++)
        {
            BoidFlocking boid = BoidFlocking.AllBoids[i];

            if (boid.CanCapture && !m_boids.Contains(boid))
            {
                float distance = Vector3.Distance(boid.m_transform.position, flockCenter);

                // The capture radius follows flock size clamped to 10–15: 4 boids give 10, 12 give
                // 12, and 40 give 15.
                if (distance < Mathf.Clamp(m_boids.Count, 10, 15))
                {
                    // The boid is removed from its previous flock's list before it is adopted, so
                    // it does not stay in both.
                    boid.controller.m_boids.Remove(boid);
                    boid.controller = this;
                    boid.m_transform.SetParent(_transform);
                    m_boids.Add(boid);
                    boid.Blink();
                    NotificationSystem.Publish(new CaptureEvent(boid));
                }
            }
        }
    }
}
