using UnityEngine;

/// <summary>
/// Plain Spell with no custom behaviour, so Cast does nothing.
/// </summary>
public class Fireball : Spell
{
	
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
