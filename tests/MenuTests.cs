/*
 * Drives the main and end menus with clicks at screen points and on drawn buttons, and checks the
 * page shown, the requested level, the volume and the quit picture.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Left and Right are the page arrows' x, and Arrows is their shared y, in the coordinates
    /// Engine.Click takes.
    /// </summary>
    const float Left = 407f, Right = 617f, Arrows = 457f;

    [Fact]
    public void MainMenu_ArrowsPageWithWrapAroundAndPlayAsksForMap1()
    {
        Game.Load("mainmenu");
        Game.Run(Scenes.Step);
        Assert.Equal("backpic", Engine.Drawn[0].text);
        Assert.Contains("Prepare to face Zombies", Game.Texts());
        (float arrow, string page)[] steps =
        {
            (Right, "Player controls"), (Right, "Game code written"), (Right, "Prepare to face Zombies"),
            (Left, "Game code written"), (Right, "Prepare to face Zombies"),
        };
        // The three pages wrap both ways: the third right click returns to the first page, and a
        // left click from the first page goes to the last.
        foreach (var (arrow, page) in steps)
        {
            Game.ClickAt(arrow, Arrows);
            Game.Run(Scenes.Step);
            Assert.Contains(page, Game.Texts());
        }
        Game.Click("play");
        // Click runs a frame, so the map1 request is already set.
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
        // After quit, the quit picture is the only item drawn.
        Assert.Equal("quitpic", Assert.Single(Engine.Drawn).text);
    }
}
