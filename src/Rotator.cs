/*
 * Applies torque about the z axis once in Awake, so the rigidbody physics keeps the object
 * spinning.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    private float torque;

    private void Awake()
    {
        rigidbody.AddTorque(0f, 0f, torque);
    }
}
