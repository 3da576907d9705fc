/*
 * Starts a level, places box targets carrying Probe components on the camera's line, and fires by
 * clicking. It checks ammo counts, recorded damage, sounds, field of view and light intensity.
 * Keys 1 to 4 pick the weapon, and f, b and r drive the light, the scope and reloading.
 */
using UnityEngine;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// 0.9 above Scenes.Start is the camera's resting local height seen in the head-bob test, so
    /// targets built from Eye sit ahead of the unmoved player's view.
    /// </summary>
    static readonly Vector3 Eye = Scenes.Start + new Vector3(0f, 0.9f, 0f);

    [Fact]
    public void Weapons_SwitchFireReloadScopeLightAndSlash()
    {
        Game.Play(4);
        guncontrol gun = Game.Get<guncontrol>("Main Camera");
        Probe target = Game.Target("target", Eye + new Vector3(0f, 0f, 10.5f), new Vector3(1f, 1f, 1f));
        Game.Press("3");
        Assert.Equal("Pistol", guncontrol.curGun);
        Assert.True(gun.glock.renderer.enabled);
        // The pistol crosshair sits at (504,381), five pixels lower than the plain crosshair in
        // the world tests.
        Assert.Contains(Engine.Drawn, d => d.text == "crosshair" && d.where.x == 504f && d.where.y == 381f);
        Game.ClickAt(1f, 1f);
        Assert.Equal(14, guncontrol.inClip);
        // Damage arrives as a Vector3; this pistol hit at 10.5 units carries 45 in x.
        Assert.Equal(new Vector3(45f, 0f, 0f), Assert.Single(target.damage));
        Assert.Contains("s_firegun", Engine.Sounds);
        // Fourteen more shots empty the 15-round clip; the sixteenth click only clicks, so the
        // count stays at 15.
        for (int shot = 0; shot < 14; shot++)
            Game.ClickAt(1f, 1f);
        Game.ClickAt(1f, 1f);
        Assert.Equal(15, target.damage.Count);
        Assert.Contains("Press R to reload", Game.Texts());
        Assert.Contains("s_click", Engine.Sounds);
        Game.Press("r");
        // The clip is empty and 5 are spare, so reloading takes all 5.
        Assert.Equal((5, 0), (guncontrol.inClip, guncontrol.bulletsLeft));
        Game.Run(1.2f);
        Game.Press("b");
        // The scope narrows the field of view from 60 to 10 and draws its texture; pressing b
        // again restores 60.
        Assert.Equal(10f, Camera.main.fieldOfView);
        Assert.Contains(Engine.Drawn, d => d.text == "scopeTexture");
        Game.Press("b");
        Assert.Equal(60f, Camera.main.fieldOfView);
        Game.Press("1");
        Game.Press("f");
        // After switching with 1, the light comes on at intensity 1.3.
        Assert.Equal(1.3f, gun.f_light.light.intensity);
        Scenes.Goto(Scenes.Start.x, Scenes.Start.y, 9f, 0f);
        Game.ClickAt(1f, 1f);
        // From z 9, the hit with the weapon on key 1 records 7 in x as the sixteenth entry.
        Assert.Equal(new Vector3(7f, 0f, 0f), target.damage[15]);
        Game.Press("4");
        Assert.Equal("Shotgun", guncontrol.curGun);
        // Switching to the shotgun drops the light's intensity to 0.
        Assert.Equal(0f, gun.f_light.light.intensity);
    }

    [Fact]
    public void Reload_FillsToTheCapFromTheSpareOrTakesAllThatIsLeft()
    {
        Game.Play(3);
        Game.Press("3");
        (guncontrol.inClip, guncontrol.bulletsLeft) = (3, 20);
        // 3 in the clip plus 20 spare: 12 fill the clip to 15 and 8 are left.
        Game.Press("r");
        Assert.Equal((15, 8), (guncontrol.inClip, guncontrol.bulletsLeft));
        (guncontrol.inClip, guncontrol.bulletsLeft) = (3, 5);
        // 3 plus 5 spare is 8, short of 15, so all 5 go in.
        Game.Press("r");
        Assert.Equal((8, 0), (guncontrol.inClip, guncontrol.bulletsLeft));
        Game.Press("4");
        (guncontrol.inPump, guncontrol.shellsLeft) = (5, 10);
        // The shotgun holds 8: 5 + 3 = 8, leaving 10 − 3 = 7 spare.
        Game.Press("r");
        Assert.Equal((8, 7), (guncontrol.inPump, guncontrol.shellsLeft));
        Game.Run(2f);
        (guncontrol.inPump, guncontrol.shellsLeft) = (6, 1);
        // 6 + 1 = 7, under the cap, so the last shell goes in.
        Game.Press("r");
        Assert.Equal((7, 0), (guncontrol.inPump, guncontrol.shellsLeft));
    }

    [Fact]
    public void FireBullet_DamageFallsOffWithDistanceAndHeadsFlagAHeadshot()
    {
        Game.Play(3);
        Probe head = Game.Target("zombie_head", Eye + new Vector3(0f, 0f, 5.5f), new Vector3(1f, 1f, 1f));
        head.tag = "head";
        Game.Press("4");
        Game.ClickAt(1f, 1f);
        // A shotgun hit 5.5 ahead on an object tagged head records 90 damage, with 1 in y as the
        // headshot flag.
        Assert.Equal(new Vector3(90f, 1f, 0f), Assert.Single(head.damage));
        head.gameObject.SetActive(false);
        Probe far = Game.Target("far", Eye + new Vector3(0f, 0f, 40f), new Vector3(1f, 1f, 1f));
        Game.Press("3");
        Game.ClickAt(1f, 1f);
        // At 40 units the pistol hit still reaches the target but records 0 damage.
        Assert.Equal(new Vector3(0f, 0f, 0f), Assert.Single(far.damage));
    }

    [Fact]
    public void Switching_RefusesWeaponsNotOwnedAndTheLightOnAxeAndShotgun()
    {
        Game.Play(1);
        foreach (string key in new[] { "2", "3", "4" })
        {
            Game.Press(key);
            // After Game.Load clears ownership, keys 2 to 4 leave curGun at none.
            Assert.Equal("none", guncontrol.curGun);
        }
        guncontrol.hasAxe = guncontrol.hasShotgun = guncontrol.hasLight = true;
        foreach (string key in new[] { "2", "4" })
        {
            Game.Press(key);
            Game.Press("f");
            // With the weapons owned, f after key 2 or key 4 does not turn the light on; after key
            // 1 it does.
            Assert.False(guncontrol.drawLight);
        }
        Game.Press("1");
        Game.Press("f");
        Assert.True(guncontrol.drawLight);
    }
}
