using UnityEngine;
using Xunit;

public class MenuTests
{
    const float Left = 407f, Right = 617f, Arrows = 457f;

    [Fact]
    public void MainMenu_ArrowsPageWithWrapAroundAndPlayAsksForMap1()
    {
        Game.Load("mainmenu");
        Assert.Equal("backpic", Engine.Drawn[0].text);
        Assert.Contains("Prepare to face Zombies", Game.Texts());
        Game.ClickAt(Right, Arrows);
        Game.Run(Scenes.Step);
        Assert.Contains("Player controls", Game.Texts());
        Game.ClickAt(Right, Arrows);
        Game.Run(Scenes.Step);
        Assert.Contains("Game code written", Game.Texts());
        Game.ClickAt(Right, Arrows);
        Game.Run(Scenes.Step);
        Assert.Contains("Prepare to face Zombies", Game.Texts());
        Game.ClickAt(Left, Arrows);
        Game.Run(Scenes.Step);
        Assert.Contains("Game code written", Game.Texts());
        Game.ClickAt(Right, Arrows);
        Game.Run(Scenes.Step);
        Game.Click("play");
        Assert.Equal("map1", Engine.LevelRequested);
    }
}
