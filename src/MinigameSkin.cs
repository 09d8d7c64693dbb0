/*
 * Moves one catchable skin item back and forth across the camera view at a random speed, turning
 * one unit from each edge and flipping its x scale to face its direction. While its skin is not
 * owned and it is uncaught, a separate marker object follows it. Catch stops the movement,
 * attaches it to a hook point, resets its offsets, plays its caught animation and stops its
 * particles.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinigameSkin : MonoBehaviour
{
    public GameObject m_new;

    public Transform m_transform;

    public Transform m_root;

    [HideInInspector]
    public SkinSetting m_setting;

    [HideInInspector]
    public bool m_catched;

    public Animator m_animator;

    public Animation m_animation;

    public SkinDisplay m_skinDisplay;

    public SpriteRenderer m_shadow;

    public List<ParticleSystem> m_particles;

    private GameObject _new;

    private float _coef;

    private float _speed;

    private bool _snapped;

    private Vector3 _pos;

    private Vector3 _scale;

    private Bounds _bounds;

    public void Catch(Transform p_hook)
    {
        // Setting m_catched first stops Update moving the item and makes UpdateNew remove the
        // marker.
        m_catched = true;

        m_transform.SetParent(p_hook);

        if (m_shadow != null)
        {
            // The shadow is unparented so it stays behind when the item rises with the hook, and
            // is centred at x 0.
            m_shadow.transform.SetParent(null);
            Vector3 lPos = m_shadow.transform.position;
            lPos.x = 0;
            m_shadow.transform.position = lPos;
        }

        m_transform.localPosition = Vector3.zero;
        m_root.localPosition = Vector3.zero;

        m_transform.localRotation = Quaternion.identity;

        if (m_animator != null)
        {
            m_animator.CrossFade("Catched", 0f);
        }

        if (m_animation != null)
        {
            m_animation.enabled = true;
        }

        UpdateNew();

        for (int i = 0; i < m_particles.Count; i++)
        {
            ParticleSystem lParticle = m_particles[i];
            lParticle.Stop();
        }
    }

    public void SetSetting(SkinSetting p_setting)
    {
        m_setting = p_setting;
        m_skinDisplay.SetSkin(m_setting);
        UpdateNew();
    }

    void UpdateNew()
    {
        if (m_new != null && m_setting != null)
        {
            // Creates the marker at most once, and removes it once the item is caught or its skin
            // is owned.
            if (!m_catched && !Game.User.m_skins.Contains(m_setting.m_id))
            {
                if (_new == null)
                {
                    _new = Instantiate(m_new);
                    _new.GetComponent<FollowTarget>().SetTarget(m_root);
                }
            }
            else
            {
                if (_new != null)
                {
                    Destroy(_new);
                }
            }
        }
    }

    void Start()
    {
        // The bounds' x extent is half the view width; items stay within one unit of it, so an
        // extent of 10 gives a range of -9 to 9.
        _bounds = Camera.main.OrthographicBounds();

        NotificationSystem.Subscribe(this);

        m_transform.position = new Vector3(Random.Range(-_bounds.extents.x + 1, _bounds.extents.x - 1), m_transform.position.y, m_transform.position.z);
        // The integer overload excludes its upper limit, so this picks 0 or 1 and each direction
        // has half the chance.
        if (Random.Range(0, 2) > 0)
        {
            _coef = -1;

            _scale = m_transform.localScale;
            _scale.x = -1;
            m_transform.localScale = _scale;
        }
        else
        {
            _coef = 1;
        }

        _speed = Random.Range(MinigameSystem.MinigameItemSpeedMin, MinigameSystem.MinigameItemSpeedMax);

        UpdateNew();

        if (m_animator != null)
        {
            m_animator.SetBool("Move", true);
        }
    }

    void Update()
    {
        if (!m_catched)
        {
            _pos = m_transform.position;
            _pos.x += _coef * Time.deltaTime * _speed;

            m_transform.position = _pos;

            // The direction test stops an item already past an edge from flipping again on every
            // frame. Scale x is overwritten with plus or minus one.
            if ((m_transform.position.x >= _bounds.extents.x - 1 && _coef > 0) || (m_transform.position.x <= -_bounds.extents.x + 1 && _coef < 0))
            {
                _coef *= -1;

                _scale = m_transform.localScale;
                _scale.x = _coef;
                m_transform.localScale = _scale;

                if (m_animator != null)
                {
                    m_animator.SetBool("MoveLeft", _coef < 0);
                }
            }
            else
            {
                if (m_shadow != null)
                {
                    if (m_shadow.color.a > 0)
                    {
                        Color lColor = m_shadow.color;
                        // Fades the shadow by 2 alpha per second, so from full opacity it is gone
                        // in half a second; frames with a turn skip the fade.
                        lColor.a -= Time.deltaTime * 2f;
                        m_shadow.color = lColor;
                    }
                }
            }
        }
    }
}
