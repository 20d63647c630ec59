/*
 * Runs the menus through key presses, frame steps and the save file: display options, key
 * remapping, collected items and their menus, credits, data reset, capsules after a restart, and
 * the rewind screens. Several tests seed SavePath with a small JSON object before Boot. The Saved
 * property re-reads and parses the file on every access, so each assertion sees what was written
 * up to that point. Menus are identified through Top.id, Block and Highlighted, and private view
 * fields are read through View.Field.
 */
using System.Collections.Generic;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The options, key remapping, collectables, credits, reset data and rewind, run as a player
/// would: keys and frames.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the whole file each time it is used; nothing is cached between assertions.
    /// </summary>
    private JSONObject Saved => JSONObject.Parse(File.ReadAllText(SavePath));

    [Fact]
    public void FullscreenTogglesAndTheResolutionSteps()
    {
        Boot();
        // The game boots fullscreen; the presses below open the visuals block.
        Assert.True(Screen.fullScreen);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal("visualsBlock", Block);

        Press(KeyCode.Return);
        // Each Return toggles the display: windowed at 960 wide, then fullscreen at 1920 again.
        Assert.False(Screen.fullScreen);
        Assert.Equal(960, Screen.width);
        Press(KeyCode.Return);
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);

        Press(KeyCode.DownArrow);
        // Moving down to the resolution row and pressing Return steps to 1280 by 720 and keeps
        // fullscreen; two more steps reach 960 wide.
        Press(KeyCode.Return);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
        Assert.True(Screen.fullScreen);
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        Assert.Equal(960, Screen.width);
    }

    [Fact]
    public void ARemappedKeyIsSavedPlaysAndSurvivesARestartUntilTheDefaults()
    {
        File.WriteAllText(SavePath, "{\"sawSpeech\": true}");
        Boot();
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        Assert.Equal("keyboardBlock", Block);
        // Left Arrow is the first highlighted binding.
        Assert.Equal("Left Arrow", Highlighted);
        Press(KeyCode.Return);
        Assert.Equal("typeKeyMenu", Top.id);
        Frames(10);
        Press(KeyCode.Q);
        Frames(20);
        Assert.Equal("Q", Highlighted);
        // The remap to Q is written at once into the saved keyboardXMLMap string.
        Assert.Contains("\"Q\"", Saved.GetString("keyboardXMLMap"));

        for (int boot = 0; boot < 2; boot++)
        {
            // The first pass leaves the menus with Escape; the second reboots, so the mapping must
            // also be read back from the save.
            if (boot == 1) Boot();
            else
            {
                Press(KeyCode.Escape);
                Press(KeyCode.Escape);
                Press(KeyCode.UpArrow);
            }
            ChooseLevel(1);
            float x = Character.position.x;
            Hold(KeyCode.Q, 30);
            Release(KeyCode.Q);
            Assert.True(Character.position.x < x - 1);
            Hold(KeyCode.LeftArrow, 30);
            // Left Arrow no longer moves the character once Q has replaced it.
            Assert.Equal("Idle", State);
            Release(KeyCode.LeftArrow);
            QuitToMainMenu();
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            Press(KeyCode.Return);
            Assert.Equal("Q", Highlighted);
        }

        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        // Restoring the defaults empties the saved key map and brings back Left Arrow.
        Assert.Equal("", Saved.GetString("keyboardXMLMap"));
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal("Left Arrow", Highlighted);
    }

    [Fact]
    public void ACollectedItemIsSavedShownCountedAndStaysHidden()
    {
        File.WriteAllText(SavePath, "{\"sawSpeech\": true}");
        Boot();
        // Two collectables are added to level 1 at -8 and -6, each with its _id set, before the
        // level is chosen.
        Prefab.Set(AddToLevel<Collectable>(0, "radio", -8), "_id", "radio");
        Prefab.Set(AddToLevel<Collectable>(0, "medkit", -6), "_id", "medkit");
        ChooseLevel(1);

        Hold(KeyCode.RightArrow, 40);
        Assert.Equal("collectableMenu", Top.id);
        // The game stays paused while the collectable menu is open and runs again once it closes.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Saved.GetBoolean("radio"));
        // Progress counts items against a total of 5.
        Assert.Equal("1/5", ((tk2dTextMesh)View.Field(Top, "_progress")).text);
        Assert.Equal("radio", ((tk2dSprite)View.Field(Top, "_collectable")).spriteName);
        Release(KeyCode.RightArrow);
        Press(KeyCode.Escape);
        Frames(20);
        Assert.Equal("guiMenu", Top.id);
        Assert.Equal(1, Time.timeScale);

        Hold(KeyCode.RightArrow, 60);
        Release(KeyCode.RightArrow);
        Assert.Equal("2/5", ((tk2dTextMesh)View.Field(Top, "_progress")).text);
        Press(KeyCode.Return);
        Frames(20);
        Assert.Equal("allCollectablesMenu", Top.id);
        Dictionary<string, string> icons = new Dictionary<string, string>();
        foreach (CollectableIcon icon in (List<CollectableIcon>)View.Field(Top, "_icons"))
            icons[(string)View.Field(icon, "_id")] = ((tk2dSprite)View.Field(icon, "_bg")).spriteName;
        Assert.Equal("collectedBack", icons["radio"]);
        Assert.Equal("collectedBack", icons["medkit"]);
        Assert.Equal("collectedDisabled", icons["crowbar"]);
        Press(KeyCode.Escape);
        Frames(20);
        Assert.Equal(1, Time.timeScale);

        QuitToMainMenu();
        ChooseLevel(1);
        Transform objects = null;
        foreach (Transform child in LevelManager.instance.level.transform) if (child.name == "OBJECTS") objects = child;
        // After a restart the collected radio must not be an active object under OBJECTS.
        foreach (Transform item in objects) Assert.False(item.name == "radio" && item.gameObject.activeSelf);
    }

    [Fact]
    public void CreditsCloseAndResetDataAsksThenClearsTheProgressAndTheKeys()
    {
        // The save is seeded with progress, a collected item and a key map, so a reset has
        // something to clear.
        File.WriteAllText(SavePath, "{\"lastCompletedLevelNum\": 3, \"radio\": true, \"keyboardXMLMap\": \"<x/>\"}");
        Boot();
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Frames(5);
        Assert.Equal("creditsMenu", Top.id);
        Press(KeyCode.Escape);
        Frames(20);
        Assert.Equal("mainMenu", Top.id);

        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal("Reset data", Highlighted);
        Press(KeyCode.Return);
        Assert.Equal("resetDataMenu", Top.id);
        Press(KeyCode.DownArrow);
        // Choosing the lower option returns to the main menu without a reset, so
        // lastCompletedLevelNum stays at 3.
        Press(KeyCode.Return);
        Frames(10);
        Assert.Equal("mainMenu", Top.id);
        Assert.Equal(3, Saved.GetNumber("lastCompletedLevelNum"));

        Press(KeyCode.Return);
        Press(KeyCode.UpArrow);
        // Choosing the upper option resets: the saved level number then reads 4, the radio is
        // false and the key map is empty.
        Press(KeyCode.Return);
        Frames(10);
        Assert.Equal("mainMenu", Top.id);
        Assert.Equal(4, Saved.GetNumber("lastCompletedLevelNum"));
        Assert.False(Saved.GetBoolean("radio"));
        Assert.Equal("", Saved.GetString("keyboardXMLMap"));
    }

    [Fact]
    public void ARestartAfterANewGameTakesTheLevelsOwnCapsules()
    {
        PlayLevel(1);
        Press(KeyCode.C);
        // Clones, holds right for 440 frames and presses E, so the clone is used up before the
        // level changes.
        Hold(KeyCode.RightArrow, 440);
        Release(KeyCode.RightArrow, 20);
        Press(KeyCode.E);
        Frames(150);
        Assert.Equal(1, LevelManager.instance.levelNum);
        // The capsules spent so far are carried over, leaving 2.
        Assert.Equal(2, Character.gun.capsules);

        QuitToMainMenu();
        ChooseLevel(2);
        Assert.Equal(3, Character.gun.capsules);
        // After a hit kills the character, the restart takes the level's own count of 3 capsules,
        // not a carried-over value.
        Character.behavior.state.Hit();
        Frames(400);
        Assert.Equal(1, LevelManager.instance.levelNum);
        Assert.Equal(3, Character.gun.capsules);
    }

    [Fact]
    public void EachRewindShowsItsFramesThenTheNextLevel()
    {
        File.WriteAllText(SavePath, "{\"sawSpeech\": true}");
        Boot();
        // A LevelRewind is placed at -8 in both levels 1 and 2.
        AddToLevel<LevelRewind>(1, "rewind", -8);
        AddToLevel<LevelRewind>(2, "rewind", -8);
        ChooseLevel(2);
        for (int level = 2; level <= 3; level++)
        {
            Hold(KeyCode.RightArrow, 40);
            Release(KeyCode.RightArrow);
            Frames(180);
            Assert.Equal("rewindMenu", Top.id);
            tk2dSprite screens = (tk2dSprite)View.Field(Top, "_screens");
            List<string> shown = new List<string>();
            for (int i = 0; i < 150; i++)
            {
                Frames(1);
                // Records each distinct sprite shown by the active screens object, in the order
                // first seen.
                if (screens.gameObject.activeSelf && !shown.Contains(screens.spriteName)) shown.Add(screens.spriteName);
            }
            // All seven screens must appear in order within 150 frames; after another 150 frames
            // the level number equals the loop's level.
            Assert.Equal(new[] { "scr1", "scr2", "scr3", "scr4", "scr5", "scr6", "scr7" }, shown);
            Frames(150);
            Assert.Equal(level, LevelManager.instance.levelNum);
        }
    }
}
