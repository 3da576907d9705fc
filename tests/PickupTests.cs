/*
 * Stands the player in front of pickups and the level exit with Scenes.Goto. It checks the prompt,
 * the effect of pressing E, and the task and level changes that follow.
 */
using UnityEngine;
using Xunit;

public class PickupTests
{
    /// <summary>
    /// Puts the player at the pickup's x, at z 5 with yaw 0; the prompt test below shows that z 3
    /// or yaw 30 from the same x gives no prompt.
    /// </summary>
    static void Face(int pickup) => Scenes.Goto(Scenes.Pickup(pickup).x, 1.05f, 5f, 0f);

    [Fact]
    public void Pickups_PromptInRangeAndEHealsAddsAmmoAndMarksTheTaskItem()
    {
        GameObject player = Game.Play(1);
        // 70 damage leaves 30 health, so the medic kit's return to 100 is visible.
        player.SendMessage("PlayerDamage", 70);
        Face(2);
        Game.Run(Scenes.Step);
        Assert.Contains("Press E to pick up Medic Kit", Game.Texts());
        Game.Press("e");
        Assert.Equal(100f, PlayerGUI.health);
        Assert.Null(GameObject.Find("Medic Kit"));
        Face(4);
        Game.Press("e");
        // Game.Load sets 5 spare bullets, so 20 means this pickup adds 15.
        Assert.Equal(20, guncontrol.bulletsLeft);
        Face(0);
        Game.Press("e");
        Assert.True(guncontrol.hasAxe);
        // Taking the axe marks task 0 with x, adds 10 to progress and moves progText to the next
        // open task.
        Assert.Equal(10f, PlayerGUI.progress);
        Assert.Equal("x", gameMaster.taskArray[0]);
        Assert.Equal("Find the Flashlight", PlayerGUI.progText);
        Assert.Null(GameObject.Find("Axe"));
        Assert.Contains("s_bling", Engine.Sounds);
    }

    [Fact]
    public void TasksAndExit_FourthTaskOpensTheGatesAndTheEndSpotLoadsTheNextLevel()
    {
        GameObject player = Game.Play(1);
        gameMaster master = player.GetComponent<gameMaster>();
        Face(0);
        Game.Press("e");
        Face(1);
        Game.Press("e");
        Assert.Equal("Kill the zombies", PlayerGUI.progText);
        foreach (GameObject zombie in GameObject.FindGameObjectsWithTag("zombie"))
        {
            // 200 damage is sent to every object tagged zombie, with 0.1 s between them.
            zombie.SendMessage("ApplyDamage", new Vector3(200f, 0f, 0f));
            Game.Run(0.1f);
        }
        Game.Run(3f);
        Assert.Equal("Get to the exit", PlayerGUI.progText);
        Assert.Equal(1, Game.Count("s_creepy"));
        Assert.Equal(4, gameMaster.map);
        // With the last task shown, the gates must be at yaw 290 and 70 and the glow active.
        Assert.Equal(290f, master.gate_left.transform.eulerAngles.y, 0.01);
        Assert.Equal(70f, master.gate_right.transform.eulerAngles.y, 0.01);
        Assert.True(master.gate_glow.activeSelf);
        // Standing one unit short of the end spot in z brings the exit sound and the map2 request
        // within 0.1 s.
        Scenes.Goto(Scenes.EndLevel.x, 1.05f, Scenes.EndLevel.z - 1f, 0f);
        Game.Run(0.1f);
        Assert.Contains("s_bling", Engine.Sounds);
        Assert.Equal("map2", Engine.LevelRequested);
    }

    [Fact]
    public void Prompt_NeedsRangeAndFacingButTheEndSpotNeedsNeither()
    {
        Game.Play(1);
        Scenes.Goto(Scenes.Pickup(2).x, 1.05f, 5f, 30f);
        Game.Run(Scenes.Step);
        Assert.DoesNotContain("Press E", Game.Texts());
        Scenes.Goto(Scenes.Pickup(2).x, 1.05f, 3f, 0f);
        Game.Run(Scenes.Step);
        Assert.DoesNotContain("Press E", Game.Texts());
        Scenes.Goto(Scenes.EndLevel.x, 1.05f, Scenes.EndLevel.z + 1f, 0f);
        Game.Run(Scenes.Step);
        // One unit past the end spot, with no tasks done, still changes gameMaster.map, here to 5.
        Assert.Equal(5, gameMaster.map);
    }
}
