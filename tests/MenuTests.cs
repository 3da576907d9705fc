using UnityEngine;
using Xunit;

public class MenuTests
{
    const float Left = 407f, Right = 617f, Arrows = 457f;

    [Fact]
    public void MainMenu_ArrowsPageWithWrapAroundAndPlayAsksForMap1()
    {
        Game.Load("mainmenu");
        Game.Run(Scenes.Step);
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

public class EndMenuTests
{
    [Fact]
    public void EndMenu_MainMenuLoadsMainMenuAndQuitShowsQuitPictureAndMutes()
    {
        Game.Load("endmenu");
        Game.Run(Scenes.Step);
        Game.Click("main menu");
        Assert.Equal("mainmenu", Engine.LevelRequested);
        Game.Click("quit");
        Game.Run(Scenes.Step);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("quitpic", Assert.Single(Engine.Drawn).text);
    }
}
