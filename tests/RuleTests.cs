/*
 * Calls gameMaster's public methods and sends messages directly to check the spawn, task, death
 * and pause rules. Several tests move spawn points or set taskArray entries before the code under
 * test reads them.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void NewSpawnPoint_WithNoSpawnFarEnoughTheZombieStaysDown()
    {
        Game.Load("map2");
        // Every Respawn point is moved to √18 ≈ 4.24 units from the start, so none is far enough
        // and spawnPosition stays at Vector3.zero.
        foreach (GameObject spawn in GameObject.FindGameObjectsWithTag("Respawn"))
            spawn.transform.position = Scenes.Start + new Vector3(3f, 0f, 3f);
        Game.Run(Scenes.Step);
        Game.Click("ok");
        Transform zombie = GameObject.Find("zombie2").transform;
        zombie.gameObject.SendMessage("ApplyDamage", new Vector3(200f, 0f, 0f));
        Game.Run(3f);
        Assert.Equal(Vector3.zero, gameMaster.spawnPosition);
        Vector3 down = zombie.position;
        Game.Run(1f);
        Assert.Equal(down, zombie.position);
        // The dead zombie is not moved to a spawn; it stays still, within 4 units of the origin.
        Assert.True(down.magnitude < 4f);
    }

    [Fact]
    public void KillTask_OnlyTheKillThatEmptiesTheCountMarksIt()
    {
        gameMaster master = Game.Play(1).GetComponent<gameMaster>();
        // Six kills leave the kill task open; only the seventh marks it x, which brings progress
        // to 80.
        for (int kill = 0; kill < 6; kill++)
            master.NewSpawnPoint(typeof(Vector3), 0);
        Assert.Equal("Kill the zombies", gameMaster.taskArray[2]);
        master.NewSpawnPoint(typeof(Vector3), 0);
        Assert.Equal("x", gameMaster.taskArray[2]);
        Assert.Equal(80f, PlayerGUI.progress, 0.01);
    }

    [Fact]
    public void NewTaskArray_ShowsTheFirstOpenTaskAndOnLevelFourTheExitLiftsTheWall()
    {
        gameMaster master = Game.Play(4).GetComponent<gameMaster>();
        float wall = master.wall_gone.transform.position.y;
        gameMaster.taskArray[1] = "x";
        // progText shows the first entry not marked x: after entry 1 it is the waste task, and
        // after entries 0 to 2 it is the police car.
        master.NewTaskArray(1);
        Assert.Equal("Find the Biohazard Waste", PlayerGUI.progText);
        gameMaster.taskArray[0] = "x";
        gameMaster.taskArray[2] = "x";
        master.NewTaskArray(1);
        Assert.Equal("Get to the police car", PlayerGUI.progText);
        Game.Run(Scenes.Step);
        // On level four, one frame after the exit task shows, the wall has risen by 6.
        Assert.Equal(wall + 6f, master.wall_gone.transform.position.y, 0.001);
    }

    [Fact]
    public void PlayerDamage_ReachingZeroStartsDieOnce()
    {
        GameObject player = Game.Play(1);
        player.SendMessage("PlayerDamage", 95);
        player.SendMessage("PlayerDamage", 10);
        player.SendMessage("PlayerDamage", 10);
        // 100 − 95 = 5 and 5 − 10 = −5; the third hit still leaves −5, so no damage is applied
        // once health is at 0 or below.
        Assert.Equal(-5f, PlayerGUI.health, 0.01);
        Game.Run(2f);
        // s_die plays only once over the next 2 s, despite the extra hits.
        Assert.Equal(1, Game.Count("s_die"));
    }

    [Fact]
    public void Escape_DoesNotPauseOverAnotherMessage()
    {
        Game.Load("map1");
        Game.Run(Scenes.Step);
        Game.Press("escape");
        // While the intro box is still up, escape keeps the intro text and draws no pause box.
        Assert.Contains("You wake up in a dark place", PlayerGUI.introText);
        Assert.DoesNotContain("paused", Game.Texts());
    }
}
