/*
 * Destroys its own GameObject m_delay seconds after Start runs.
 */
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour
{

    public float m_delay;

    private void Start()
    {
        Destroy(gameObject, m_delay);
    }
}
