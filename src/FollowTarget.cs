/*
 * Moves this object onto a target's position every frame, and SetTarget can swap the target at
 * runtime.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{

    private Transform _transform;
    public Transform m_target;

    public bool m_ignoreZ;

    private Vector3 _pos;

    // Use this for initialization
    private void Start()
    {
        // The Transform is cached here for Update.
        _transform = GetComponent<Transform>();
    }

    public void SetTarget(Transform p_target)
    {
        m_target = p_target;
    }

    // Update is called once per frame
    private void Update()
    {
        // With no target set, the object stays where it is.
        if (m_target != null)
        {
            // With m_ignoreZ set, only x and y follow the target and the object keeps its own z.
            if (m_ignoreZ)
            {
                _pos = m_target.position;
                _pos.z = _transform.position.z;
                _transform.position = _pos;
            }
            else
            {
                _transform.position = m_target.position;
            }
        }
    }
}
