/*
 * Casting spawns spellPrefab at the player's position and adds a fresh InvocationSpell to the
 * copy, which carries this spell's power and is marked friendly. The Boss and the PlayerController
 * read friendly to decide whom a hit damages.
 */
using UnityEngine;

public class InvocationSpell : Spell
{
    [SerializeField]
    private GameObject spellPrefab;
    [SerializeField]
    private bool playerFriendly;

    public bool friendly
    {
        get
        {
            return playerFriendly;
        }
    }

    private void SetPower(float newPower, bool _friendly)
    {
        playerFriendly = _friendly;
        power = newPower;
        // AddComponent runs Awake before this call, so the values set here replace whatever the
        // new component rolled.
        setPowerManually = true;
    }

    public override void Cast()
    {
        GameObject spellInstance = Instantiate(spellPrefab, PlayerController.position, Quaternion.identity) as GameObject;
        InvocationSpell inSpell = spellInstance.AddComponent<InvocationSpell>();
        inSpell.SetPower(power, true);
    }
}
