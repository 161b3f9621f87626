/*
 * Casting heals the player by healAmount once per second, with the count of heals set by power
 * rounded to a whole number.
 */
using UnityEngine;
using System.Collections;

public class HealSpell : Spell
{
    [SerializeField]
    private int healAmount;

    private int loopDuration;

    public override void Cast()
    {
        StartCoroutine(Heal());
    }

    private IEnumerator Heal()
    {
        loopDuration = Mathf.RoundToInt(power);

        // The do-while heals at least once, even when power rounds to 0 or less; a power of 3
        // gives three heals.
        do
        {
            PlayerController.Heal(healAmount);
            loopDuration--;

            yield return new WaitForSeconds(1f);
        }
        while (loopDuration > 0);
    }
}
