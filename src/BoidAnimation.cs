/*
 * Handles a boid's visuals and sound. It loops an ambient clip from the start, copies the boid's
 * target flag into the animator while m_updateTarget is set, and plays the eat animation.
 */
using UnityEngine;

public class BoidAnimation : MonoBehaviour {

    public Animator m_animator;
    public BoidFlocking m_boid;
    public bool m_updateTarget;

    public AudioSource m_audioSource;
    public string m_audioKey;

    public AudioSource m_audioSourceAmb;
    public string m_audioKeyAmb;

    void Start () {
        AudioSystem.PlaySFXLoop(m_audioKeyAmb, m_audioSourceAmb);
    }

    void Update () {
        if(m_updateTarget) {
            m_animator.SetBool("hasTarget", m_boid.m_hasTarget);
        }
    }

    public void EatAnimation () {
        // After game over, the eat sound is skipped but the animation still plays.
        if(!GameController.IsGameOver) {
            AudioSystem.PlaySFX(m_audioKey, m_audioSource);
        }
        m_animator.CrossFade("Eat", 0);
    }
}
