/*
 * Spins this object around its local z axis at m_speed degrees per second, scaled by
 * Time.deltaTime, reading the current angles back each frame.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public float m_speed;
    private Transform _transform;
    private Vector3 _orientation;

    private void Start()
    {
        _transform = GetComponent<Transform>();
    }

    void Update()
    {
        _orientation = _transform.localRotation.eulerAngles;
        _orientation.z += m_speed * Time.deltaTime;
        _transform.localRotation = Quaternion.Euler(_orientation);
    }
}
