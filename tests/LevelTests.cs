/*
 * Loads a level, or starts one through Game.Play, and checks the HUD and level rules through
 * shared statics, drawn items, sound names and the requested level. The player is hurt by sending
 * PlayerDamage messages. Game.Press and Game.Click each run one frame of Scenes.Step, so their
 * effects can be asserted straight after.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelStart_LoadsTasksAndIntroGrantsWeaponsAndPausesUntilOk()
    {
        Game.Load("map2");
        // One step wakes the level; from then on the intro box holds Time.timeScale at 0 until ok
        // is clicked.
        Game.Run(Scenes.Step);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("You made it through the cemetery", Game.Texts());
        Assert.True(guncontrol.hasAxe && guncontrol.hasLight && !guncontrol.hasGun);
        // Index 3 already holds the exit task, while progText names an earlier open task.
        Assert.Equal("Get to the exit", gameMaster.taskArray[3]);
        Assert.Equal("Find the Pistol", PlayerGUI.progText);
        Assert.Equal(Scenes.Start, GameObject.Find("Player").transform.position);
        Game.Click("ok");
        Game.Run(Scenes.Step);
        Assert.Equal(1f, Time.timeScale);
        // Loading map2 leaves gameMaster.map at 1 after ok, so this value is not the scene's
        // number.
        Assert.Equal(1, gameMaster.map);
        Assert.Equal("", PlayerGUI.introText);
    }

    [Fact]
    public void Hud_DrawsLogoAmmoHealthProgressTaskBatteryAndDamageFlash()
    {
        GameObject player = Game.Play(4);
        Game.Press("3");
        Game.Run(0.1f);
        Game.Press("f");
        player.SendMessage("PlayerDamage", 10);
        Game.Run(Scenes.Step);
        // Health reads 89, not 90, after a 10-point hit; the drain test below shows that health
        // keeps falling after a hit.
        string[] expected =
        {
            "texture (869,5 150x84) gamelogo2", "button (10,603 160x35) Flashlight", "button (10,643 160x35) Pistol : 15/5",
            "texture (20,670 28x2) percentBar", "button (10,683 160x35) Health : 89", "button (10,723 160x35) Progress : 0",
            "button (372,10 280x30) Find the Biohazard Waste",
        };
        // Scenes.Describe renders each item as kind, (x,y wxh) and text, so these lines pin exact
        // rectangles.
        foreach (string line in expected)
            Assert.Contains(Engine.Drawn, d => Scenes.Describe(d) == line);
        // The two bars are matched by width bounds rather than Describe strings, so a slightly
        // different width after the elapsed frames still passes.
        Assert.Contains(Engine.Drawn, d => d.text == "hurtBar" && d.where.width > 124f && d.where.width < 126f);
        Assert.Contains(Engine.Drawn, d => d.text == "percentBar" && d.where.y == 630f && d.where.width > 139f);
        DrawnItem flash = Assert.Single(Engine.Drawn, d => d.text == "damageTexture");
        // The damage flash is a single drawn item whose alpha must lie between 1.8 and 2 one frame
        // after the hit.
        Assert.InRange(flash.alpha, 1.8f, 2f);
    }

    [Fact]
    public void HealthAndBatteryDrain_HurtHealthDrainsWithPainAndLightRunsOutOfBattery()
    {
        GameObject player = Game.Play(4);
        player.SendMessage("PlayerDamage", 10);
        Game.Run(10.5f);
        // Going from 90 after the hit to 88.95 over 10.5 s is a drain of 1.05, which is 0.1 per
        // second; s_pain sounds three times in that span.
        Assert.Equal(88.95f, PlayerGUI.health, 0.01);
        Assert.Equal(3, Game.Count("s_pain"));
        Game.Press("f");
        Game.Run(5f);
        Assert.True(guncontrol.drawLight);
        Assert.Equal(99f, PlayerGUI.batteryLeft, 0.05);
        // Forcing the battery low checks that running out clamps it to exactly 0 and also clears
        // drawLight.
        PlayerGUI.batteryLeft = 1.1f;
        Game.Run(1f);
        Assert.Equal(0f, PlayerGUI.batteryLeft);
        Assert.False(guncontrol.drawLight);
    }

    [Fact]
    public void PauseAndQuit_EscapePausesOkResumesQuitShowsPictureAndMutes()
    {
        Game.Play(1);
        Game.Press("escape");
        Game.Run(Scenes.Step);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Game is now paused", Game.Texts());
        Game.Click("ok");
        // Game.Click runs its own frame, so the resume shows without a further Run.
        Assert.Equal(1f, Time.timeScale);
        Game.Press("escape");
        Game.Run(Scenes.Step);
        Game.Click("quit");
        Game.Run(Scenes.Step);
        Assert.Equal(0f, AudioListener.volume);
        // The quit picture is the only drawn texture that is 1024 wide.
        Assert.Equal("quitpic", Assert.Single(Engine.Drawn, d => d.what == "texture" && d.where.width == 1024f).text);
    }

    [Fact]
    public void DamageDeathRestart_ZeroHealthShowsTheBoxAndOkRestartsMap1()
    {
        GameObject player = Game.Play(2);
        Scenes.Goto(0f, 1.05f, 0f, 0f);
        player.SendMessage("PlayerDamage", 60);
        // 60 from 100 leaves 40; the second 60 takes health to 0 or below and brings up the death
        // box within 1.6 s.
        Assert.Equal(40f, PlayerGUI.health);
        player.SendMessage("PlayerDamage", 60);
        Game.Run(1.6f);
        Assert.Contains("The Zombies got you!", Game.Texts());
        Assert.Equal(2, gameMaster.map);
        Game.Run(1f);
        Assert.Null(Engine.LevelRequested);
        // One second after the box appears, the player is back at Scenes.Start, but no level is
        // requested until ok is clicked.
        Assert.Equal(Scenes.Start, player.transform.position);
        Game.Click("ok");
        Game.Run(Scenes.Step);
        Assert.Equal("map1", Engine.LevelRequested);
        Assert.Equal(100f, PlayerGUI.health);
        Assert.Equal(0f, PlayerGUI.progress);
        // Clicking ok requests map1 and resets health, progress and the intro text to start over.
        Assert.Equal("start over", PlayerGUI.introText);
    }

    [Fact]
    public void SpinningAndSwinging_PickupsTurnAtRpmAndTheLampSwings()
    {
        Game.Play(1);
        Transform kit = GameObject.Find("Medic Kit").transform, lamp = GameObject.Find("lamp").transform;
        float before = kit.eulerAngles.y;
        Game.Run(1f);
        // A 36 degree turn in one second is 6 revolutions per minute (36 × 60 / 360).
        Assert.Equal(36f, kit.eulerAngles.y - before, 0.5);
        // Yaw above 180 is mapped into −180..180, so 350 becomes −10 before the comparison.
        float yaw = lamp.eulerAngles.y > 180f ? lamp.eulerAngles.y - 360f : lamp.eulerAngles.y;
        // The expected yaw is the integer-truncated sin(Time.time × 0.3) × 55, a swing of up to 55
        // degrees each way.
        Assert.Equal((int)(Mathf.Sin(Time.time * 0.3f) * 55), yaw, 0.01);
    }
}
