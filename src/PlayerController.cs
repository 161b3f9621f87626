/*
 * Drives the player from input and reports its state to other scripts through static members
 * backed by myInstance. Each frame Update checks the spell axes first, then the attack axis, then
 * movement. Each action disables itself and hands a callback to a CooldownController, which turns
 * the action back on when the cooldown ends. Hits from unfriendly spells cost hit points and start
 * a short invincibility. When hit points run out, the main menu scene is loaded.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private float walkSpeed = 5f;

    [SerializeField]
    private GameObject attackPrefab;

    [SerializeField]
    private int maxHitPoints = 100;
    [SerializeField]
    private Transform spriteTransform;

    private int hitPoints;

    [SerializeField]
    private CooldownController attackCooldownController;

    [SerializeField]
    private float attackSpeed = 0.5f;

    [SerializeField]
    private CooldownController[] magicCooldownController;

    private bool[] magicAvailable;

    private Vector3 forward;

    private Animator myAnimator;

    private bool canAttack = true;
    /// <summary>
    /// Set in Awake; if more than one player wakes, the static members read the last one.
    /// </summary>
    private static PlayerController myInstance;

    [SerializeField]
    private float mercyInvincibilityTime = 0.5f;

    private bool canBeDamaged = true;

    /// <summary>
    /// Vector2.Angle is unsigned, so facing right (1,0) and facing left (-1,0) both give 90.
    /// </summary>
    public static float rotation
    {
        get
        {
            if (myInstance == null)
            {
                return 0f;
            }
            Debug.Log("Player rotation = " + Vector2.Angle(Vector2.up, myInstance.forward));
            return Vector2.Angle(Vector2.up, myInstance.forward);
        }
    }

    public static float hpRatio
    {
        get
        {
            // The float cast avoids integer division: 25 of 100 gives 0.25 instead of 0.
            return (float)myInstance.hitPoints / myInstance.maxHitPoints;
        }
    }

    public static void Heal(int amount)
    {
        Debug.Log("Healing HP by " + amount);
        // Negative amounts, a missing player and full health are all ignored.
        if (myInstance == null || amount < 0 || myInstance.hitPoints == myInstance.maxHitPoints)
        {
            return;
        }

        myInstance.hitPoints += amount;
        // Caps the result: 95 plus 10 gives 100 when the maximum is 100.
        if (myInstance.hitPoints > myInstance.maxHitPoints)
        {
            myInstance.hitPoints = myInstance.maxHitPoints;
        }
    }

    public static Vector3 position
    {
        get
        {
            if (myInstance == null)
            {
                return Vector3.zero;
            }

            return myInstance.transform.position;
        }
    }

    public static Vector3 forwardVector
    {
        get
        {
            if (myInstance == null)
            {
                return Vector3.right;
            }

            return myInstance.forward;
        }
    }

    public void Hurt(int damage)
    {
        if (damage < 0 || myInstance.hitPoints == 0)
        {
            return;
        }

        myInstance.hitPoints -= damage;
        // Clamps at zero: 5 hit points hit for 8 gives -3, stored as 0.
        if (hitPoints <= 0)
        {
            hitPoints = 0;
            Debug.Log("Game over!");
        }
    }


    private void Awake()
    {
        myInstance = this;

        myAnimator = GetComponent<Animator>();
        hitPoints = maxHitPoints;

        int arrayLength = magicCooldownController.Length;

        // One flag for each spell cooldown controller, all starting available.
        magicAvailable = new bool[arrayLength];
        for (int i = 0; i < arrayLength; i++)
        {
            magicAvailable[i] = true;
        }

    }

    private void Update()
    {
        // Baseline velocity for the frame; casting, attacking or walking below replace it.
        rigidbody.velocity = Vector3.right * 0.1f;

        if (Input.GetKeyDown(KeyCode.F))
        {
            hitPoints -= 10;
        }

        float auxAxis;
        for (int i = 0; i < magicCooldownController.Length; i++)
        {
            if (magicAvailable[i])
            {
                // Spell slots read the input axes "Spell1", "Spell2" and so on, in array order.
                auxAxis = Input.GetAxis("Spell" + (i+1));
                if (auxAxis > 0)
                {
                    myAnimator.SetBool("IsCasting", true);
                    magicAvailable[i] = false;
                    // Index i comes back to EnableMagic as magicIndex when this slot's cooldown
                    // ends.
                    magicCooldownController[i].UseEffect(new IntDelegate(EnableMagic), i);

                    rigidbody.velocity = Vector3.zero;
                }
            }
        }

        // While the attack cooldown runs, nothing below runs: no attacking, no turning and no
        // walking.
        if (!canAttack)
        {
            return;
        }

        auxAxis = Input.GetAxis("Attack");
        if (auxAxis > 0)
        {
            myAnimator.SetBool("IsAttacking", true);
            Attack();
            attackCooldownController.UseEffect(attackSpeed, EnableAttack);
            // forward is normalized, so the attack spawns one unit ahead of the player, or at the
            // player before the first move.
            Instantiate(attackPrefab, transform.position + forward, Quaternion.identity);
            rigidbody.velocity = Vector3.zero;
        }

        float horizontalAxis = Input.GetAxis("Horizontal");
        float verticalAxis = Input.GetAxis("Vertical");

        if (horizontalAxis != 0 || verticalAxis != 0)
        {
            myAnimator.SetBool("IsWalking", true);
            // Normalizing keeps diagonal input at the same speed: (1,1) becomes about (0.707,
            // 0.707).
            forward = (Vector3.right * horizontalAxis + Vector3.up * verticalAxis).normalized;
            Vector3 auxVector = spriteTransform.rotation.eulerAngles;
            auxVector.z = 360f - Mathf.Rad2Deg * Mathf.Atan2(forward.x, forward.y);
            spriteTransform.rotation = Quaternion.Euler(auxVector);
        }
        else
        {
            myAnimator.SetBool("IsWalking", false);
            // Returning here leaves the velocity at the baseline, or at zero on a frame that cast
            // or attacked.
            return;
        }

        // Attack() earlier this frame clears canAttack, so on an attack frame the zero velocity
        // set there is kept.
        if (canAttack)
        {
            rigidbody.velocity = forward * walkSpeed;
        }

    }

    private void EnableAttack()
    {
        EndAttack();
    }

    private void EnableMagic(int magicIndex)
    {
        magicAvailable[Mathf.Clamp(magicIndex, 0, magicAvailable.Length)] = true;
    }

    private void OnTriggerEnter(Collider collider)
    {
        Debug.Log("Trigger enter!");
        if (canBeDamaged && collider.tag.Equals("DamagingSpell"))
        {
            InvocationSpell isp = collider.GetComponent<InvocationSpell>();
            Debug.Log(isp);
            if (!isp.friendly)
            {
                hitPoints -= Mathf.CeilToInt(isp.spellPower);
                // Invincibility starts before the death check, and canBeDamaged blocks further
                // hits until it ends.
                StartCoroutine(GiveMercyInvincibility());
                if (hitPoints <= 0)
                {
                    Application.LoadLevel("Mainmenu");
                }
            }
        }
    }

    /// <summary>
    /// Handles solid collisions with damaging spells the same way the trigger handler does.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Trigger enter!");
        if (canBeDamaged && collision.collider.tag.Equals("DamagingSpell"))
        {
            InvocationSpell isp = collision.collider.GetComponent<InvocationSpell>();
            if (!isp.friendly)
            {
                hitPoints -= Mathf.CeilToInt(isp.spellPower);
                StartCoroutine(GiveMercyInvincibility());
                if (hitPoints <= 0)
                {
                    Application.LoadLevel("Mainmenu");
                }
            }
        }
    }

    /// <summary>
    /// Only one such coroutine runs at a time, because both hit handlers skip damage while
    /// canBeDamaged is false.
    /// </summary>
    private IEnumerator GiveMercyInvincibility()
    {
        canBeDamaged = false;
        yield return new WaitForSeconds(mercyInvincibilityTime);
        canBeDamaged = true;
    }

    /// <summary>
    /// Attack and EndAttack set canAttack: Update calls Attack, and EnableAttack calls EndAttack when
    /// the attack's cooldown ends.
    /// </summary>
    private void Attack()
    {
        canAttack = false;
    }

    private void EndAttack()
    {
        canAttack = true;
    }
}
