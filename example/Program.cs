// The host's part: builds the scene that a scene file would hold, then plays the steps read from
// standard input until its end or until Application.Quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each step is cut into frames of this length, so a step of 0.1 seconds runs five frames and a
    /// step of 0 runs none.
    /// </summary>
    private const float FrameSeconds = 0.02f;

    public static void Main()
    {
        BuildScene();
        string line;
        // The quit flag is checked before each read, so no line after the one that asked to quit
        // is played; the loop also ends when standard input is exhausted and ReadLine gives null.
        while (!Host.quitAsked && (line = Console.ReadLine()) != null)
        {
            Console.Write(Step(line));
        }
    }

    public static void BuildScene()
    {
        // Emptying the host first lets the tests call this again for every case, with no objects,
        // coroutines, held axes or flags left over from the last one.
        Host.Clear();
        // Every object starts inactive, so the fields that Add sets are in place before Awake
        // runs; the loop at the end activates them, which wakes their components in the order they
        // were added.
        GameObject player = Make("Player", 0f, 0f);
        GameObject sprite = Make("PlayerSprite", 0f, 0f);
        GameObject attackIcon = Make("AttackIcon", 0f, 0f);
        GameObject healIcon = Make("HealIcon", 0f, 0f);
        GameObject fireIcon = Make("FireIcon", 0f, 0f);
        GameObject slash = Make("Slash", 0f, 0f);
        GameObject fireball = Make("Fireball", 0f, 0f);
        GameObject boss = Make("Boss", 0f, 6f);
        GameObject background = Make("Background", 0f, 0f);
        GameObject asteroid = Make("Asteroid", 4f, 3f);
        GameObject title = Make("Title", 0f, 0f);
        GameObject menu = Make("Menu", 0f, 0f);

        attackIcon.AddComponent<Image>();
        healIcon.AddComponent<Image>();
        fireIcon.AddComponent<Image>();
        // The spell is added to the same icon and then handed to that icon's cooldown controller
        // as its effect, which works because Add returns the component it made.
        Add<CooldownController>(healIcon, "spellEffect",
            Add<HealSpell>(healIcon, "healAmount", 5, "minimumPower", 2f, "maximumPower", 4f));
        Add<CooldownController>(fireIcon, "spellEffect",
            Add<InvocationSpell>(fireIcon, "spellPrefab", fireball, "minimumPower", 3f, "maximumPower", 6f));

        Body(player, 0.5f, false);
        player.AddComponent<Animator>();
        // The magic slots list the heal icon's controller first and the fire icon's second; the
        // tests cast heal with Spell1 and fire with Spell2.
        Add<PlayerController>(player, "spriteTransform", sprite.transform, "attackPrefab", slash,
            "attackCooldownController", attackIcon.AddComponent<CooldownController>(),
            "magicCooldownController", new[] { healIcon.GetComponent<CooldownController>(), fireIcon.GetComponent<CooldownController>() });

        // The slash template moves at 8 units per second as a trigger of radius 0.3, and it
        // carries the same tag that the boss uses below for contact damage.
        Add<Projectile>(slash, "speed", 8f);
        Body(slash, 0.3f, true);
        slash.tag = "DamagingSpell";
        Add<InvocationSpell>(slash, "playerFriendly", true, "minimumPower", 1f, "maximumPower", 3f);

        fireball.AddComponent<Fireball>();
        Add<Projectile>(fireball, "speed", 6f);
        Body(fireball, 0.5f, true);
        fireball.tag = "DamagingSpell";

        Body(boss, 1f, false);
        Add<Boss>(boss, "playerTransform", player.transform, "myAnimator", boss.AddComponent<Animator>(),
            "possibleAttacks", new[] { 1, 2, 3 }, "movementSpeed", 1f);
        // Touching the boss hurts the player, standing for the hitboxes its attack animations carry.
        boss.tag = "DamagingSpell";
        // The contact damage test rounds this power up to get the hit points the player loses per
        // touch.
        Add<InvocationSpell>(boss, "minimumPower", 20f, "maximumPower", 30f);

        background.AddComponent<Renderer>();
        Add<OffsetChanger>(background, "increaseAmount", 0.5f);
        asteroid.AddComponent<Rigidbody>();
        Add<Rotator>(asteroid, "torque", 90f);
        title.AddComponent<Text>();
        Add<RandomTextAssign>(title, "outputString", "{0} {1} of {2}",
            "possibleStrings0", new[] { "Brave", "Lost", "Last" },
            "possibleStrings1", new[] { "Knight", "Mage", "Hero" },
            "possibleStrings2", new[] { "Ash", "Dawn", "Stars" });
        menu.AddComponent<UIControl>();

        // Slash and Fireball stay inactive: they are the templates that get copied.
        foreach (GameObject gameObject in new[] { player, sprite, attackIcon, healIcon, fireIcon, boss, background, asteroid, title, menu })
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays one step, "SECONDS TOKEN...", as frames of 0.02 s, and returns the scene as it stands
    /// after it.
    /// </summary>
    public static string Step(string line)
    {
        // A blank or space-only line gives an empty string and runs no frame.
        string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (tokens.Length == 0)
        {
            return "";
        }
        List<string> heldAxes = new List<string>();
        // Tokens after the duration are of three kinds: NAME=VALUE holds an axis for this step
        // only, OBJECT.METHOD or OBJECT.METHOD:ARG sends a message at once, and anything else is
        // parsed as a KeyCode name, which throws if there is no such member.
        for (int i = 1; i < tokens.Length; i++)
        {
            string[] parts = tokens[i].Split('=');
            if (parts.Length == 2)
            {
                Host.SetAxis(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
                heldAxes.Add(parts[0]);
            }
            else if (tokens[i].Contains('.'))
            {
                // Splitting on both separators turns Player.Hurt:7 into Player, Hurt and 7; the
                // string 7 is converted to the method's parameter type when the message is
                // delivered.
                string[] message = tokens[i].Split('.', ':');
                GameObject.Find(message[0]).SendMessage(message[1], message.Length > 2 ? message[2] : null);
            }
            else
            {
                // Host.Frame clears pressed keys after each frame, so a key counts as pressed only
                // in the first frame of the step.
                Host.PressKey(Enum.Parse<KeyCode>(tokens[i]));
            }
        }
        // Messages and key presses are applied before this, so a step of 0 seconds still delivers
        // them; 4.1 seconds becomes 205 frames.
        int frames = (int)Math.Round(float.Parse(tokens[0], CultureInfo.InvariantCulture) / FrameSeconds);
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(FrameSeconds);
        }
        // Releasing the axes after the frames keeps input from one step out of the next.
        foreach (string axis in heldAxes)
        {
            Host.SetAxis(axis, 0f);
        }
        // The first line reports the player's static health ratio and facing with invariant
        // formatting, and one line per active object follows.
        return string.Format(CultureInfo.InvariantCulture, "hpRatio={0:0.##} rotation={1:0.#}\n", PlayerController.hpRatio,
            PlayerController.rotation) + Host.Describe();
    }

    private static GameObject Make(string name, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        gameObject.transform.position = new Vector3(x, y, 0f);
        return gameObject;
    }

    /// <summary>
    /// Adds a component and sets its fields from pairs of name and value.
    /// </summary>
    private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        // AddComponent wakes the component at once when the object is active, so on an active
        // object Awake runs before these fields are set.
        T component = gameObject.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // The pairs come as name then value, and each field is set by name through reflection,
            // whatever its access.
            Host.SetField(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    /// <summary>
    /// Whether either side of an overlapping pair is a trigger decides whether the host sends
    /// OnTriggerEnter or OnCollisionEnter when the overlap begins.
    /// </summary>
    private static void Body(GameObject gameObject, float radius, bool isTrigger)
    {
        gameObject.AddComponent<Rigidbody>();
        Add<Collider>(gameObject, "radius", radius, "isTrigger", isTrigger);
    }
}
