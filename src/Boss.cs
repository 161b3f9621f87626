/*
 * Moves an enemy toward the player and takes damage from spells that players cast. Update turns
 * the object so its local up axis points at playerTransform and sets the rigidbody velocity along
 * that axis. The public toggles and speed scalers change the flags and speeds that Update reads. A
 * coroutine started in Awake watches hitPoints and applies a one-time speed boost once they fall
 * to angerHitPoints. Trigger hits from friendly spells lower hitPoints and destroy the object at
 * zero.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour
{
    [SerializeField]
    private Transform playerTransform;
    [SerializeField]
    private int maxHitPoints = 50;
    private int hitPoints;

    [SerializeField]
    private int angerHitPoints = 20;

    [SerializeField]
    private Animator myAnimator;

    [SerializeField]
    private float movementSpeed = 5f;

    [SerializeField]
    private int[] possibleAttacks;

    private Vector3 auxVector3;
    private Vector3 distanceToPlayer;

    private bool followsPlayer = true;
    private bool canWalk = true;

    public void SpeedUp()
    {
        movementSpeed *= 10f;
    }

    public void SpeedDown()
    {
        movementSpeed /= 10f;
    }

    public void ChooseNextAttack()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
        // can be picked.
        myAnimator.SetInteger("Attack", possibleAttacks[Random.Range(0, possibleAttacks.Length)]);
    }

    private void Awake()
    {
        hitPoints = maxHitPoints;
        StartCoroutine(CheckAngryMode());
    }

    private IEnumerator CheckAngryMode()
    {
        // The check runs before each 2 second wait, so the boost lands about 2 seconds after the
        // check that finds hitPoints at or below angerHitPoints.
        bool isntAngry = true;
        do
        {
            isntAngry = hitPoints > angerHitPoints;
            yield return new WaitForSeconds(2f);
        } while (isntAngry);

        myAnimator.speed *= 1.5f;
        movementSpeed *= 1.5f;
    }

    private void Update()
    {
        // This baseline velocity holds for the frame only when canWalk is false; otherwise the
        // walk velocity below replaces it.
        rigidbody.velocity = Vector3.right * 0.1f;

        if (followsPlayer)
        {
            auxVector3 = transform.rotation.eulerAngles;
            distanceToPlayer = playerTransform.position - transform.position;
            // Turns the direction into a z angle that makes local up face the player: player
            // straight right (1,0) gives atan2 90, so z = 270 and up becomes (1,0).
            auxVector3.z = 360f - Mathf.Rad2Deg * Mathf.Atan2(distanceToPlayer.x, distanceToPlayer.y);
            transform.rotation = Quaternion.Euler(auxVector3);
        }
        else
        {
            Debug.Log(transform.rotation);
        }

        if (canWalk)
        {
            rigidbody.velocity = transform.up * movementSpeed;
        }
    }

    public void ResetAttackState()
    {
        myAnimator.SetInteger("Attack", 0);
    }

    public void StopFollowing()
    {
        Debug.Log("algo");
        followsPlayer = false;
    }

    public void StartFollowing()
    {
        followsPlayer = true;
    }

    public void StopWalking()
    {
        canWalk = false;
    }

    public void StartWalking()
    {
        canWalk = true;
    }

    public void SpeedUpAttack()
    {
        myAnimator.speed *= 2f;
    }

    public void SlowDownAttack()
    {
        myAnimator.speed /= 2f;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("DamagingSpell"))
        {
            InvocationSpell isp = collider.GetComponent<InvocationSpell>();
            Debug.Log(isp);
            if (isp.friendly)
            {
                // Power is rounded up, so a spell power of 7.2 removes 8 points.
                hitPoints -= Mathf.CeilToInt(isp.spellPower);
                if (hitPoints <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
