/*
 * Checks the example scene's behaviour end to end. xUnit builds a new GameTests for every test, so
 * the constructor rebuilds the scene each time. Each test drives the scene only through
 * Program.Step lines, messages, Host.SetField and direct reads of components. Parallel runs are
 * turned off because the host, the input and the player's reported health and facing are static
 * and shared by every test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Program.BuildScene();
    }

    private static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Splitting on the name gives one more piece than there are matches, hence the minus one.
    /// </summary>
    private static int Count(string name, string output)
    {
        return output.Split(name).Length - 1;
    }

    [Fact]
    public void WalkingMovesAndFacesThePlayer()
    {
        // Five frames with the axis held; the player then moves at 5 units per second on x, and
        // its sprite turns to 270 degrees about z while the reported facing is 90.
        Assert.Contains("IsWalking=True", Program.Step("0.1 Horizontal=1"));
        Assert.Equal(5f, Get<Rigidbody>("Player").velocity.x, 3);
        Assert.Equal(270f, GameObject.Find("PlayerSprite").transform.rotation.eulerAngles.z, 1);
        Assert.Equal(90f, PlayerController.rotation, 1);
        Program.Step("0.02 Vertical=-1");
        Assert.Equal(180f, PlayerController.rotation, 1);
        Assert.Contains("IsWalking=False", Program.Step("0.02"));
    }

    [Fact]
    public void AttackSpawnsASlashAheadAndWaitsForItsCooldown()
    {
        Program.Step("0.02 Horizontal=1");
        Program.Step("0.02 Attack=1");
        Transform slash = GameObject.Find("Slash(Clone)").transform;
        Assert.Equal(GameObject.Find("Player").transform.position.x + 1f, slash.position.x, 3);
        Assert.Equal(8f, slash.GetComponent<Rigidbody>().velocity.x, 3);

        // A second attack 0.3 seconds later still finds only one slash, and holding Horizontal=1
        // leaves the player slower than 1 on x.
        string output = Program.Step("0.3 Attack=1 Horizontal=1");
        Assert.Equal(1, Count("Slash(Clone)", output));
        Assert.True(Get<Rigidbody>("Player").velocity.x < 1f);
        // After another 0.2 seconds the attack icon's fill is 0, and the next press spawns a
        // second slash.
        Program.Step("0.2");
        Assert.Equal(0f, Get<Image>("AttackIcon").fillAmount);
        Assert.Equal(2, Count("Slash(Clone)", Program.Step("0.02 Attack=1")));
    }

    [Fact]
    public void HealSpellHealsInTicksUpToFullAndBlocksItsSlotDuringItsCooldown()
    {
        // The 0-second step sends Hurt with 7 before any frame; the first heal tick of 5 then
        // gives 0.98, so health counts out of 100.
        Program.Step("0 Player.Hurt:7");
        Program.Step("0.02 Spell1=1");
        Assert.Equal(0.98f, PlayerController.hpRatio, 3);
        // A second cast 0.2 seconds later changes nothing, and one more second brings health to 1,
        // not above it.
        Program.Step("0.2 Spell1=1");
        Assert.Equal(0.98f, PlayerController.hpRatio, 3);
        Program.Step("1");
        Assert.Equal(1f, PlayerController.hpRatio, 3);

        // After Hurt 50 from full health, a cast gives 0.55: one tick of 5.
        Program.Step("0.5 Player.Hurt:50");
        Program.Step("0.02 Spell1=1");
        Assert.Equal(0.55f, PlayerController.hpRatio, 3);
    }

    [Fact]
    public void FireSpellLaunchesAFriendlyFireballCarryingItsPowerThatHurtsTheBoss()
    {
        float power = Get<InvocationSpell>("FireIcon").power;
        // The boss gets exactly as many hit points as the fire spell's power rounded up, so one
        // fireball is enough within the following second.
        Host.SetField(Get<Boss>("Boss"), "hitPoints", Mathf.CeilToInt(power));
        Program.Step("0.02 Spell2=1");
        GameObject fireball = GameObject.Find("Fireball(Clone)");
        Assert.Equal(GameObject.Find("Player").transform.position.y, fireball.transform.position.y);
        Assert.True(fireball.GetComponent<InvocationSpell>().friendly);
        Assert.Equal(power, fireball.GetComponent<InvocationSpell>().power);
        Program.Step("1");
        Assert.Null(GameObject.Find("Boss"));
    }

    [Fact]
    public void TouchingTheBossHurtsThePlayerOutsideTheMercyWindowUntilTheMainMenu()
    {
        // Hurt 15 and then the F key leave the player at 0.75.
        Program.Step("0 Player.Hurt:15");
        Program.Step("0.02 F");
        Assert.Equal(0.75f, PlayerController.hpRatio, 3);
        int damage = Mathf.CeilToInt(Get<InvocationSpell>("Boss").power);
        Transform boss = GameObject.Find("Boss").transform;
        // Moves the boss onto the player for one frame and back to y 6 for another, so each call
        // begins a new overlap; the host reports overlaps only as they begin.
        System.Action touch = () =>
        {
            boss.position = GameObject.Find("Player").transform.position;
            Program.Step("0.02");
            boss.position = new Vector3(0f, 6f, 0f);
            Program.Step("0.02");
        };

        touch();
        Assert.Equal((75 - damage) / 100f, PlayerController.hpRatio, 3);
        // A second touch straight after the first leaves health unchanged.
        touch();
        Assert.Equal((75 - damage) / 100f, PlayerController.hpRatio, 3);
        Assert.Null(Host.levelAsked);
        // Each touch after a 0.5-second wait costs the damage again until health reaches 0 or
        // below, which asks for the Mainmenu level.
        for (int hitPoints = 75 - damage; hitPoints > 0; hitPoints -= damage)
        {
            Program.Step("0.5");
            touch();
        }
        Assert.Equal("Mainmenu", Host.levelAsked);
    }

    [Fact]
    public void BossChasesTheAttacksAngersAndFallsToFriendlySpellsOnly()
    {
        // After one frame the boss at (0, 6) faces the player at the origin, 180 degrees about z,
        // and moves toward it at its speed of 1.
        Program.Step("0.02");
        Assert.Equal(180f, GameObject.Find("Boss").transform.rotation.eulerAngles.z, 1);
        Rigidbody body = Get<Rigidbody>("Boss");
        Assert.Equal(-1f, body.velocity.y, 3);

        // Zero-second steps deliver the animation event messages: the chosen attack is one of the
        // possible ones, and speeding up then slowing down leaves the animator at speed 1.
        Assert.Matches("Attack=[123] ", Program.Step("0 Boss.ChooseNextAttack"));
        Assert.Contains("Attack=0 ", Program.Step("0 Boss.ResetAttackState"));
        Program.Step("0 Boss.SpeedUpAttack");
        Program.Step("0 Boss.SlowDownAttack");
        Assert.Equal(1f, Get<Animator>("Boss").speed);

        Boss boss = Get<Boss>("Boss");
        GameObject slash = GameObject.Find("Slash");
        // A friendly slash placed on the boss hits it at 21 hit points; 4.1 seconds later the
        // animator and the chase both run at 1.5.
        Host.SetField(boss, "hitPoints", 21);
        Object.Instantiate(slash, boss.transform.position, Quaternion.identity);
        Program.Step("4.1");
        Assert.Equal(1.5f, Get<Animator>("Boss").speed, 3);
        Assert.Equal(1.5f, body.velocity.magnitude, 3);

        Host.SetField(boss, "hitPoints", 1);
        // Instantiate copies the template's field values, so the flag set on the template decides
        // whether the clone is friendly; only the friendly clone kills a boss with 1 hit point.
        Host.SetField(slash.GetComponent<InvocationSpell>(), "playerFriendly", false);
        Object.Instantiate(slash, boss.transform.position, Quaternion.identity);
        Program.Step("0.02");
        Assert.NotNull(GameObject.Find("Boss"));
        Host.SetField(slash.GetComponent<InvocationSpell>(), "playerFriendly", true);
        Object.Instantiate(slash, boss.transform.position, Quaternion.identity);
        Program.Step("0.02");
        Assert.Null(GameObject.Find("Boss"));
    }

    [Fact]
    public void BackgroundScrollsAndWrapsBelowOne()
    {
        // 2.2 seconds at 0.5 per second add up to 1.1, and the asserted 0.1 shows that the whole
        // unit is dropped.
        Program.Step("2.2");
        Assert.Equal(0.1f, Get<Renderer>("Background").material.mainTextureOffset.y, 3);
    }

    [Fact]
    public void AsteroidSpins()
    {
        // The torque of 90 becomes 90 degrees per second of spin, so one second turns the asteroid
        // to 90.
        Program.Step("1");
        Assert.Equal(90f, GameObject.Find("Asteroid").transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void TitleIsMadeFromTheListsGiven()
    {
        Assert.Matches("^(Brave|Lost|Last) (Knight|Mage|Hero) of (Ash|Dawn|Stars)$", Get<Text>("Title").text);

        GameObject title = new GameObject("OneList");
        // The object is built inactive so the fields are set before activation wakes the
        // component; with empty second and third lists, the format uses only the first list's
        // word.
        title.SetActive(false);
        Text text = title.AddComponent<Text>();
        RandomTextAssign assign = title.AddComponent<RandomTextAssign>();
        Host.SetField(assign, "outputString", "{0}!");
        Host.SetField(assign, "possibleStrings0", new[] { "Solo" });
        Host.SetField(assign, "possibleStrings1", new string[0]);
        Host.SetField(assign, "possibleStrings2", new string[0]);
        title.SetActive(true);
        Assert.Equal("Solo!", text.text);
    }

    [Fact]
    public void MenuButtonsChangeSceneAndQuit()
    {
        Program.Step("0 Menu.ChangeScene:Level1");
        Assert.Equal("Level1", Host.levelAsked);
        // The argument strings reach the menu methods, converted to the parameter type whenever
        // that type is not string.
        Program.Step("0 Menu.QuitGame:true");
        Assert.True(Host.quitAsked);
    }

    [Fact]
    public void CooldownIconWithoutAnImageDestroysItself()
    {
        // An icon with a cooldown controller but no Image is gone after one frame, since destroyed
        // objects leave the scene at the end of the frame.
        new GameObject("BareIcon").AddComponent<CooldownController>();
        Program.Step("0.02");
        Assert.Null(GameObject.Find("BareIcon"));
    }
}
