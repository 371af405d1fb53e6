/*
 * Checks health, the HUD and small helper scripts through timed steps. It covers object and player
 * health, the blood flash and health bar, the enemy count, FPS and status texts, and the screen
 * fade. It also covers Postioning, ArrowAnimation, EnemyAnimation and ExampleScene. Each test
 * loads Level1, advances the engine and reads UI components found by name, so the timings asserted
 * depend on the engine's frame step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

/// <summary>
/// Object and player health, the HUD and the small parts.
/// </summary>
public class HudTests
{
    [Fact]
    public void ObjectHealthAtZeroSmokesOnceAndLosesThreeSecondsLater()
    {
        Level.Load("Level1");
        HealthOfObject target = At("Target", new Vector3(0, 0, 20), typeof(HealthOfObject)).GetComponent<HealthOfObject>();
        target.Smoking = Prefab("Smoke", typeof(Animation));
        Engine.Run(0.1f);
        // 60 damage leaves 40 and starts no smoke. The smoke prefab carries an Animation, so
        // counting Animation components counts smoke instances.
        target.decrease(60);
        Assert.Equal(40, target.health);
        Assert.Empty(Object.FindObjectsOfType(typeof(Animation)));
        // This hit takes health to 0; the further 10 spawns no second smoke.
        target.decrease(40);
        target.decrease(10);
        Engine.Run(0.1f);
        Assert.Single(Object.FindObjectsOfType(typeof(Animation)));
        // Health reached 0 at 0.1 s, and at 4 s the view is still zoomed in at 20.
        Engine.Run(3.8f);
        Assert.Equal(20, Screens.playerCamera.fieldOfView);
        Assert.True(LostAfterSequence());
    }

    [Fact]
    public void PlayerHitFlashesTheBloodPlaysPainAndFillsTheHealthBar()
    {
        Level.Load("Level1");
        Engine.Run(0.1f);
        CanvasRenderer blood = GameObject.Find("PlayerBlood").GetComponent<Image>().canvasRenderer;
        Assert.Equal(0, blood.GetAlpha());
        // The hit makes the blood overlay fully opaque and starts the Pain clip at once.
        Player.GetComponent<HealthOfPlayer>().decrease(30);
        Assert.Equal(1, blood.GetAlpha());
        AudioSource sound = Player.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Equal("Pain", sound.clip.name);
        Engine.Run(0.5f);
        // The blood fades evenly over one second: about 0.5 after half a second and 0 after one.
        Assert.InRange(blood.GetAlpha(), 0.45f, 0.55f);
        // The bar fill is health over 100: 70 / 100 = 0.7.
        Assert.Equal(0.7f, GameObject.Find("Health").GetComponent<Image>().fillAmount, 3);
        Engine.Run(0.5f);
        Assert.Equal(0, blood.GetAlpha());
        Assert.False(LostAfterSequence());
        // The remaining 70 brings health to 0, which loses the game.
        Player.GetComponent<HealthOfPlayer>().decrease(70);
        Assert.Equal(0, LevelCounter.GetHealth());
        Assert.True(LostAfterSequence());
    }

    [Fact]
    public void HudShowsEnemiesFpsStatusAndFades()
    {
        Level.Load("Level1");
        Engine.Run(0.5f);
        // The GUI alpha starts at 1 and falls by 0.8 per second: 1 − 0.5 × 0.8 = 0.6, reaching 0
        // at 1.25 s.
        Assert.Equal(0.6f, GUI.color.a, 2);
        Engine.Run(0.8f);
        Assert.Equal(0, GUI.color.a);
        Text enemies = GameObject.Find("EnemyLeft").GetComponent<Text>();
        Assert.Equal("4", enemies.text);
        LevelCounter.ShootTerrorist();
        // The enemy text is updated on the next frame, not at the call.
        Engine.Run(Time.deltaTime);
        Assert.Equal("3", enemies.text);
        string fps = GameObject.Find("FPS").GetComponent<Text>().text;
        Assert.StartsWith("Current FPS is : ", fps);
        // The number follows the 17-character prefix, and at the engine's step it reads 50.
        Assert.InRange(float.Parse(fps.Substring(17)), 49.9f, 50.1f);

        GameObject alert = GameObject.Find("PlayerIsAlertImage");
        GameObject stealth = Screens.playerScreen.transform.FindChild("PlayerIsStealthImage").gameObject;
        PlayerStatus status = GameObject.Find("PlayerStatus").GetComponent<PlayerStatus>();
        Assert.True(alert.activeSelf && !stealth.activeSelf);
        // setStealth and setAlert swap which of the two images is shown, one frame later.
        status.setStealth();
        Engine.Run(Time.deltaTime);
        Assert.True(!alert.activeSelf && stealth.activeSelf);
        status.setAlert();
        Engine.Run(Time.deltaTime);
        Assert.True(alert.activeSelf && !stealth.activeSelf);

        // Fading toward 1 runs at the same 0.8 per second, so 0.5 s gives 0.4.
        GameObject.Find("Fade").GetComponent<Fading>().BeginFade(1);
        Engine.Run(0.5f);
        Assert.Equal(0.4f, GUI.color.a, 2);
    }

    [Fact]
    public void SmallPartsPositionAnimateAndSpawn()
    {
        Level.Load("Level1");
        GameObject placed = At("Placed", new Vector3(1, 2, 3), typeof(Postioning));
        placed.GetComponent<Postioning>().position = new Vector3(10, 0, 0);
        Animation arrow = At("Arrow", Vector3.zero, typeof(Animation), typeof(ArrowAnimation)).GetComponent<Animation>();
        Animation corpse = At("Corpse", Vector3.zero, typeof(Animation), typeof(EnemyAnimation)).GetComponent<Animation>();
        Engine.Run(0.1f);
        // The offset is added to the start position: (1, 2, 3) + (10, 0, 0) = (11, 2, 3).
        Assert.Equal(new Vector3(11, 2, 3), placed.transform.position);
        Assert.True(arrow.IsPlaying("Arrow") && arrow.wrapMode == WrapMode.Loop);
        arrow.gameObject.SetActive(false);
        arrow.Play("Other");
        arrow.wrapMode = WrapMode.Once;
        arrow.gameObject.SetActive(true);
        // Re-enabling the object restarts the looping Arrow clip even after another clip replaced
        // it.
        Assert.True(arrow.IsPlaying("Arrow") && arrow.wrapMode == WrapMode.Loop);
        // The corpse plays exactly one of three death clips and is destroyed within five seconds.
        Assert.Single(new[] { "C_Death_1", "C_Death_2", "C_Death_3" }, name => corpse.IsPlaying(name));
        Engine.Run(5);
        Assert.False(corpse);

        ExampleScene example = At("Example", Vector3.zero, typeof(ExampleScene)).GetComponent<ExampleScene>();
        example.objectTypes = new[] { Prefab("Box"), Prefab("Ball") };
        for (int i = 0; i < 40; i++)
        {
            example.SpawnObject();
        }
        GameObject[] spawned = Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.name.EndsWith("(Clone)")).ToArray();
        Assert.Equal(40, spawned.Length);
        Assert.All(spawned, g => Assert.True(g.name is "Box(Clone)" or "Ball(Clone)"));
        // Every spawn lies inside the asserted box: x from −100 to 39, y and z from −100 to 99.
        Assert.All(spawned, g => Assert.True(g.transform.position.x is >= -100 and <= 39 && g.transform.position.y is >= -100 and <= 99 && g.transform.position.z is >= -100 and <= 99));
        Input.SetKey(KeyCode.W, true);
        Engine.Run(1);
        Input.SetKey(KeyCode.W, false);
        // Holding W moves the object up 25 units per second.
        Assert.Equal(25, example.transform.position.y, 3);
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Run(0.9f);
        Input.SetKey(KeyCode.RightArrow, false);
        // Holding the right arrow for 0.9 s turns it 45 degrees at 50 degrees per second, so
        // forward.x = sin 45° ≈ 0.7071.
        Assert.Equal(0.7071f, example.transform.forward.x, 3);
    }
}
