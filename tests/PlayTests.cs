/*
 * Tests play placeholder levels through the GameTest harness: Boot or PlayLevel start the game,
 * keys and the mouse are simulated, and assertions read the top menu id, the current block, the
 * focused character's state, live objects and the save file. Each test starts fresh and drives
 * frames explicitly, so timings are counted in frames.
 */
using System.Collections.Generic;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a placeholder level: the intro, moving, jumping, shooting, cloning, pausing and
/// leaving by the exit door.
/// </summary>
public class PlayTests : GameTest
{
    [Fact]
    public void TheIntroPlaysOnceAndSkipLoadsTheLevelWithTheHud()
    {
        Boot();
        // Return on Start opens the levels block; the second Return starts the intro video with no
        // block shown, and after 250 frames the skip block appears.
        Press(KeyCode.Return);
        Assert.Equal("levelsBlock", Block);
        Press(KeyCode.Return);
        MainMenu menu = (MainMenu)Top;
        Assert.True(menu.Video.gameObject.activeSelf);
        Assert.Null(View.CurrentBlock(menu));
        Frames(250);
        Assert.Equal("skipBlock", Block);
        // Skipping loads levelNum 0 with the HUD menu on top; quitting unloads the level, and
        // choosing level 1 afterwards goes straight to the HUD without the video.
        Press(KeyCode.Return);
        Frames(10);
        Assert.Equal("guiMenu", Top.id);
        Assert.Equal(0, LevelManager.instance.levelNum);
        Assert.NotNull(Character);

        QuitToMainMenu();
        Assert.Equal("mainMenu", Top.id);
        Assert.Null(LevelManager.instance.level);

        ChooseLevel(1);
        Assert.Equal("guiMenu", Top.id);
        Assert.False(menu.Video.gameObject.activeSelf);
    }

    [Fact]
    public void TheCharacterLandsWalksWhileRightIsHeldAndStops()
    {
        PlayLevel(1);
        Assert.Equal("Idle", State);
        Assert.Equal(0, Character.position.y, 2);
        // Thirty frames of walking must move more than one unit; after release the position must
        // hold to two decimals over thirty frames.
        float x = Character.position.x;

        Hold(KeyCode.RightArrow, 30);
        Assert.Equal("Walk", State);
        Assert.True(Character.position.x > x + 1);
        Release(KeyCode.RightArrow);
        Assert.Equal("Idle", State);
        x = Character.position.x;
        Frames(30);
        Assert.Equal(x, Character.position.x, 2);
    }

    [Fact]
    public void AJumpLandsAgainAndTheAirJumpWorksOnce()
    {
        PlayLevel(1);
        Press(KeyCode.Space);
        Assert.Equal("Jump", State);
        Assert.True(Character.position.y > 0.1f);
        // Each state is recorded once, at its first appearance, so the list must be exactly this
        // sequence in this order.
        List<string> states = new List<string>();
        for (int i = 0; i < 120; i++)
        {
            Frames(1);
            if (!states.Contains(State)) states.Add(State);
        }
        Assert.Equal(new[] { "Jump", "Fall", "Landing", "Idle" }, states);

        // The second press in the air gives the double jump; a third press while falling changes
        // nothing.
        Press(KeyCode.Space);
        Press(KeyCode.Space);
        Assert.Equal("DoubleJump", State);
        Frames(60);
        Assert.Equal("Fall", State);
        Press(KeyCode.Space);
        Assert.Equal("Fall", State);
        Frames(120);
        Assert.Equal("Idle", State);
    }

    [Fact]
    public void AShotBulletFliesForwardAndIsRemovedAtTheWall()
    {
        PlayLevel(1);
        Press(KeyCode.X);
        Bullet bullet = Live<Bullet>()[0];
        float x = bullet.transform.position.x;
        // 24 units a second, whatever the frame rate: half a second at 30 frames a second.
        for (int i = 0; i < 15; i++) Engine.Frame(1f / 30f);
        // A precision of 0 compares after rounding, so any x within about half a unit of x + 12
        // passes.
        Assert.Equal(x + 12, bullet.transform.position.x, 0);
        Frames(120);
        // A hundred and twenty more frames carry the bullet to the wall, where it is deactivated
        // and marked destroyed.
        Assert.False(bullet.gameObject.activeInHierarchy);
        Assert.True(bullet.destroyed);
    }

    [Fact]
    public void CloningSpendsACapsuleAndTheFocusSwitchesBack()
    {
        PlayLevel(1);
        ICharacter first = Character;
        Press(KeyCode.C);
        Frames(60);
        Assert.Equal(2, Gameplay.instance.characters.Count);
        Assert.NotSame(first, Character);
        // The first clone costs one of three capsules, which the HUD bar shows as "2" and "/3".
        Assert.Equal(2, first.gun.capsules);
        Assert.Equal("2", ClonesBar().currentTxt.text);
        Assert.Equal("/3", ClonesBar().totalTxt.text);

        Press(KeyCode.S);
        Assert.Same(first, Character);

        // At the clone limit the oldest other clone goes and no capsule is spent.
        Press(KeyCode.C);
        Frames(60);
        Assert.Equal(1, Character.gun.capsules);
        Press(KeyCode.C);
        Frames(60);
        Assert.Equal(3, Gameplay.instance.characters.Count);
        Assert.Equal(1, Character.gun.capsules);
    }

    [Fact]
    public void TheExitDoorLeadsToTheNextLevelAndSavesTheProgress()
    {
        PlayLevel(1);
        // Four hundred and sixty frames walking right reach the door between x 14 and 16; E enters
        // it, and the save file records level 1 as completed.
        Hold(KeyCode.RightArrow, 460);
        Release(KeyCode.RightArrow, 20);
        Assert.InRange(Character.position.x, 14f, 16f);
        Press(KeyCode.E);
        Frames(150);
        Assert.Equal(1, LevelManager.instance.levelNum);
        Assert.Equal("guiMenu", Top.id);
        Assert.Equal(1, JSONObject.Parse(File.ReadAllText(SavePath)).GetNumber("lastCompletedLevelNum"));
    }

    [Fact]
    public void PauseStopsTimeAndContinueResumes()
    {
        PlayLevel(1);
        Press(KeyCode.Escape);
        Assert.Equal("pauseMenu", Top.id);
        // With the time scale at zero, held arrows do not move the character out of Idle; Return
        // continues and restores the scale to 1.
        Assert.Equal(0, Time.timeScale);
        Hold(KeyCode.RightArrow, 20);
        Release(KeyCode.RightArrow);
        Assert.Equal("Idle", State);
        Press(KeyCode.Return);
        Frames(20);
        Assert.Equal("guiMenu", Top.id);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheLastLevelsDoorEndsTheGameAndItsMenuButtonLeads()
    {
        PlayPlacedLevel(8);
        // Placed level 8 has levelNum 7, one lower, and its door opens the game over menu instead
        // of loading a level.
        Assert.Equal(7, LevelManager.instance.levelNum);
        Hold(KeyCode.RightArrow, 460);
        Release(KeyCode.RightArrow, 20);
        Press(KeyCode.E);
        Frames(150);
        Assert.Equal("gameOverMenu", Top.id);

        Collider2D button = View.Clickables(Top).Find(c => c.name == "returnToMenu");
        // The pointer is held on the button's screen position for two frames, then moved far
        // off-screen as it is released.
        Input.SetMouse(View.ToScreen(button.bounds.center), true);
        Frames(2);
        Input.SetMouse(new Vector3(-10000, -10000, 0), false);
        Frames(2);
        Assert.Equal("mainMenu", Top.id);
    }

    /// <summary>
    /// _clones is a private field of the HUD menu, so View.Field reads it by name.
    /// </summary>
    private static GuiBar ClonesBar() => (GuiBar)View.Field(UIManager.instance.guiMenu, "_clones");

}
