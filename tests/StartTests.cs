/*
 * Boots the game and steers the main menu with keys, checking the highlighted item and block.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootsToTheMainMenuThatTheKeysDrive()
    {
        Boot();
        Assert.Equal("mainMenu", Top.id);
        Assert.True(Top.gameObject.activeInHierarchy);
        Assert.Equal("mainBlock", Block);
        Assert.Equal("Start", Highlighted);

        // The menu wraps: Up from Start reaches Exit, and two Downs from Exit land on Options;
        // Return on Exit requests quitting.
        Press(KeyCode.UpArrow);
        Assert.Equal("Exit", Highlighted);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal("Options", Highlighted);
        Press(KeyCode.Return);
        Assert.Equal("optionsBlock", Block);
        Press(KeyCode.Escape);
        Assert.Equal("mainBlock", Block);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Assert.Equal("Exit", Highlighted);
        Press(KeyCode.Return);
        Assert.True(Application.quitRequested);
    }
}
