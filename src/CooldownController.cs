/*
 * Counts down a timer each frame, shows the remaining fraction in this object's Image fill, and
 * calls one callback when the timer reaches zero. One UseEffect overload takes a duration and a
 * plain callback. The other takes its duration from spellEffect.cooldown, casts that spell at
 * once, and later passes the stored int back to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class CooldownController : MonoBehaviour 
{
    protected Image myImage;
    protected float cooldown;
    protected float cooldownCounter;
    protected System.Action onCooldownEnd;
    protected IntDelegate onCooldownEndInt;
    protected int parameter;

    [SerializeField]
    protected Spell spellEffect;

    [SerializeField]
    protected float defaultCooldown = 2f;

    protected virtual void Awake()
    {
        myImage = GetComponent<Image>();

        // Without an Image there is nothing to fill, so the object destroys itself.
        if (myImage == null)
        {
            Debug.LogWarning("El objeto " + name + " no tiene Image para supervisar con VistaDeCooldown");
            Destroy(gameObject);
        }
    }

    public virtual void UseEffect(float _cooldown, System.Action _onCooldownEnd) 
    {
        onCooldownEnd = _onCooldownEnd;
        cooldown = _cooldown;
        cooldownCounter = cooldown;
    }

    public virtual void UseEffect(IntDelegate _onCooldownEnd, int _parameter)
    {
        onCooldownEndInt = _onCooldownEnd;
        parameter = _parameter;
        cooldown = spellEffect.cooldown;
        cooldownCounter = cooldown;
        spellEffect.Cast();
    }

    protected virtual void Update() 
    {
        // A cooldown of zero leaves the counter at 0, so this block is skipped and no callback is
        // called.
        if (cooldownCounter > 0f)
        {
            cooldownCounter -= Time.deltaTime;
            
            if (cooldownCounter <= 0f)
            {
                cooldownCounter = 0f;

                // The plain callback wins if both are set, and both are cleared so each start
                // fires at most one callback.
                if (onCooldownEnd != null)
                {
                    onCooldownEnd();
                }
                else if (onCooldownEndInt != null)
                {
                    onCooldownEndInt(parameter);
                }

                onCooldownEnd = null;
                onCooldownEndInt = null;
            }
            
            // A 2 second cooldown with 0.5 left gives a fill of 0.25.
            myImage.fillAmount = cooldownCounter / cooldown;
        }
    }
}
