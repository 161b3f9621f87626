/*
 * Aims a newly spawned projectile along the player's facing, using the same angle formula as the
 * player sprite, and launches it along its local up axis at speed. With no player, the direction
 * is Vector3.right.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private Vector3 auxVector;

    private void Awake()
    {
        auxVector = PlayerController.forwardVector;
        Debug.Log(Mathf.Atan2(auxVector.x, auxVector.y));
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 360f - Mathf.Rad2Deg*Mathf.Atan2(auxVector.x, auxVector.y)));
        Debug.Log(transform.rotation.z);
        rigidbody.velocity = transform.up * speed;
    }
}
