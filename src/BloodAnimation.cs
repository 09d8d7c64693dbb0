/*
 * Subscribes to notifications so HandleEvent receives KillBoidEvent. When a player boid is killed,
 * it jolts the main camera randomly and plays Blood.
 */
using UnityEngine;

public class BloodAnimation : MonoBehaviour {

    public Animator m_animator;
    private Transform cam;

    // Use this for initialization
    void Start () {
        cam = Camera.main.transform;
        NotificationSystem.Subscribe (this);
    }

    public void HandleEvent (KillBoidEvent p_event) {
        if (p_event.m_isPlayer) {
            cam.position += new Vector3 (Random.Range (-2f, 2f), Random.Range (-2f, 2f), 0f);
            m_animator.CrossFade ("Blood", 0f);
        }
    }
}
