/*
 * Runs the intro scene frame by frame and checks the fade plane's material alpha and the level it
 * finally requests. It also checks the moonlight, sparkle and gate pieces after one second and
 * again after two minutes, by which time they have stopped.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
    [Fact]
    public void IntroFade_FadesInThenOutThenLoadsMainMenu()
    {
        Game.Load("intro");
        Material screen = Game.Get<Renderer>("fade").material;
        Game.Run(1.9f);
        // Alpha must be exactly 1 at 1.9 s, but later checks only use bounds, so values past 0 or
        // 1 still pass.
        Assert.Equal(1f, screen.color.a);
        Game.Run(1.6f);
        Assert.True(screen.color.a <= 0f);
        Game.Run(26f);
        Assert.True(screen.color.a >= 1f);
        // At 29.5 s of run time the screen is opaque again and nothing has been requested yet; the
        // next 3 s must bring the mainmenu request.
        Assert.Null(Engine.LevelRequested);
        Game.Run(3f);
        Assert.Equal("mainmenu", Engine.LevelRequested);
    }

    [Fact]
    public void IntroMotions_SlideAndSweepFromWhereThePiecesWerePlacedThenStop()
    {
        Game.Load("intro");
        Transform light = GameObject.Find("moonlight").transform, sparkle = GameObject.Find("sparkle").transform;
        Transform left = GameObject.Find("gate_left").transform, right = GameObject.Find("gate_right").transform;
        Game.Run(1f);
        // After 1 s the light positions and the gates' pitch are compared to two decimals, but the
        // gates' yaw only to whole degrees.
        Assert.Equal(-4.8f, light.position.x, 2);
        Assert.Equal(3.2f, sparkle.position.z, 2);
        Assert.Equal(10f, left.eulerAngles.x, 2);
        Assert.Equal(165f, left.eulerAngles.y, 0);
        Assert.Equal(10f, right.eulerAngles.x, 2);
        Assert.Equal(195f, right.eulerAngles.y, 0);
        Game.Run(120f);
        Assert.Equal(17f, light.position.x, 1);
        Assert.Equal(17f, sparkle.position.z, 1);
        Assert.Equal(181f, left.eulerAngles.y, 0);
        Assert.Equal(179f, right.eulerAngles.y, 0);
        // This overload takes a double tolerance of 0.01 rather than a count of decimal places.
        Assert.Equal(-1.155, left.position.z, 0.01);
    }
}
