/*
 * Base for spells. In Awake, power is rolled as a whole number between minimumPower and
 * maximumPower unless setPowerManually is already true. Cast does nothing here and is overridden
 * by subclasses.
 */
using UnityEngine;

public class Spell : MonoBehaviour
{
    [SerializeField]
    protected float minimumPower;
    [SerializeField]
    protected float maximumPower;
    [SerializeField]
    protected float baseCooldown = 1f;
    public float power;
    protected bool setPowerManually;

    public float cooldown
    {
        get
        {
            // Cooldown grows linearly from 0.5 to 1.5 times baseCooldown across the power range:
            // with min 2, max 6 and power 4, the ratio is 0.5 + 0.5 = 1.
            float ratio = (power - minimumPower) / (maximumPower - minimumPower);
            ratio += 0.5f;
            return baseCooldown * ratio;
        }
    }

    public float spellPower
    {
        get
        {
            return power;
        }
    }

    protected void Awake()
    {
        if (setPowerManually)
        {
            return;
        }
        // The float Random.Range includes both ends; rounding gives whole-number power.
        power = Mathf.Round(Random.Range(minimumPower, maximumPower));
    }

    public virtual void Cast()
    {

    }

    public enum Type
    {
        Fire = 0,
        Electric = 1,
        Ground = 2,
        Clock = 3,
        Water = 4,
        Wind = 5
    }
}
