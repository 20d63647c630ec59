/*
 * Plays level 8 through the GameTest helpers and asserts, frame by frame, what its scripted events
 * leave in the scene: texts, active flags, positions, animation clips, playing sounds, menu ids,
 * the camera shake and the screen fades. Each test starts from PlayPlacedLevel(8), moves the
 * character with WalkTo, Press and EnterDoor, advances time with Frames and looks objects up by
 * name with Find. State that has no public accessor, such as the shake offset, the fade sprites
 * and the HUD text, is read by field name through View.Field. Renaming those private fields
 * therefore breaks these tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 8: the enemies and scripted events of the first room and of the six rooms that its doors
/// lead to.
/// </summary>
public class EventsTests : GameTest
{
    [Fact]
    public void TheTutorialHintAndInscriptionShowTheirTexts()
    {
        PlayPlacedLevel(8);
        Assert.Equal("Block C: mind the prisoners", Find("welcome").GetComponent<tk2dTextMesh>().text);

        // Reaching x = -5.5 must leave the object named Jump inactive and a TutorialKeyboard clone
        // in the scene, and its three labels are read from private fields.
        WalkTo(-5.5f);
        Assert.False(Find("Jump").activeSelf);
        TutorialKeyboard tutorial = Find("tutorialKeyboard(Clone)").GetComponent<TutorialKeyboard>();
        Assert.Equal("Space", Text(tutorial, "_buttonTxt"));
        Assert.Equal("W", Text(tutorial, "_buttonAlternativeTxt"));
        Assert.Equal("Jump", Text(tutorial, "_txt"));

        WalkTo(-3f);
        GameObject hint = Find("hintClone");
        // hintClone itself stays inactive, and its text is still checked. Its circle and button
        // become active within the 70 frames that follow.
        Assert.False(hint.activeSelf);
        Frames(70);
        Assert.True(Find("hintCircle").activeSelf);
        Assert.Equal("!", Find("hintButton").GetComponent<tk2dTextMesh>().text);
        Assert.Equal("A clone can hold the door while you pass", hint.GetComponent<tk2dTextMesh>().text);
    }

    [Fact]
    public void TheAmbienceRunsByItselfAndTheSoundAndTheShadowPlayOnEntering()
    {
        PlayPlacedLevel(8);
        GameObject steam = Find("steam");
        Assert.False(steam.activeSelf);
        // Nothing is pressed here, so the steam, the lamp flicker and the lamp scaling must start
        // on their own within 70 frames.
        Frames(70);
        Assert.True(steam.activeSelf);
        Assert.True(Find("lampBottom").GetComponent<tk2dSprite>().color.a < 1);
        Assert.NotEqual(1, Find("lampSide").transform.localScale.x);
        // Parallax factors relative to the camera's distance from border_x: mountains move at 0.5
        // and grass at -0.1. For example, a distance of 10 puts the mountains at 5 and the grass
        // at -1, while trainForeground follows the camera x exactly.
        Assert.Equal((Camera.x - Main.instance.border_x) * 0.5f, Find("mountains").transform.localPosition.x, 3);
        Assert.Equal((Camera.x - Main.instance.border_x) * -0.1f, Find("grass").transform.localPosition.x, 3);
        Assert.Equal(Camera.x, Find("trainForeground").transform.localPosition.x, 3);
        float train = Find("trainFG1").transform.localPosition.x, fields = Find("fields").transform.localPosition.x;
        Frames(1);
        // In a single frame the train must move left by 0.1 to 0.2 and the fields by 0.03 to 0.04,
        // so the train scrolls several times faster than the fields.
        Assert.InRange(train - Find("trainFG1").transform.localPosition.x, 0.1f, 0.2f);
        Assert.InRange(fields - Find("fields").transform.localPosition.x, 0.03f, 0.04f);

        WalkTo(-7.5f);
        GameObject shadow = Find("shadow");
        Assert.Equal("walk_armed", shadow.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        // This waits at most 240 frames for the shadow to reach x = 15. The following check to two
        // places also fails if it overshoots.
        for (int i = 0; i < 240 && shadow.transform.position.x < 15; i++) Frames(1);
        Assert.Equal(15, shadow.transform.position.x, 2);
        Frames(6);
        // Six frames after the shadow arrives, the exit door must already be shrinking, and 30
        // frames later the shadow is gone.
        Assert.True(Find("exitDoor").transform.localScale.x < 1);
        Frames(30);
        Assert.False(shadow.activeSelf);

        // The drip sound is off at the start and only plays once the character reaches x = 0.5.
        Assert.False(Playing("drip"));
        WalkTo(0.5f);
        Assert.True(Playing("drip"));
    }

    [Fact]
    public void TheEarthquakesShakeFlickerAndDropTheirStonesAndTheBridgeGivesWay()
    {
        PlayPlacedLevel(8);
        EnterDoor(-13);
        // The door at x = -13 leads to a room at height 40.
        Assert.Equal(40, Character.position.y, 1);

        WalkTo(-12);
        Assert.True(Shaking);
        float darkest = 0;
        // Samples the black fade's alpha once per frame for 40 frames. The flicker must peak
        // between 0.3 and 0.5 and be back to 0 after those frames.
        for (int i = 0; i < 40; i++, Frames(1)) darkest = System.Math.Max(darkest, FadeBlack.color.a);
        Assert.InRange(darkest, 0.3f, 0.5f);
        Assert.Equal(0, FadeBlack.color.a, 2);
        Assert.True(Find("smoke").GetComponent<ParticleSystem>().isPlaying);

        WalkTo(-6);
        Frames(70);
        // Every stone must have landed at local y = 0 within 70 frames.
        foreach (Transform stone in Find("stonesFall").transform) Assert.Equal(0, stone.localPosition.y, 2);

        WalkTo(0);
        List<float> heights = new List<float>();
        foreach (Transform rock in Find("earthquakeHuge").transform) heights.Add(rock.localPosition.y);
        // The first rock is already below 12 while the third is still at 12, so the rocks drop one
        // after another rather than together.
        Assert.True(heights[0] < 12 && heights[2] == 12);
        Frames(150);
        foreach (Transform rock in Find("earthquakeHuge").transform) Assert.Equal(-800, rock.localPosition.y, 1);

        WalkTo(7.5f);
        Assert.False(Find("bridge").activeSelf);
        Frames(60);
        // With the bridge gone, the character must fall from height 40 to 38 within 60 frames.
        Assert.Equal(38, Character.position.y, 1);
        foreach (Transform plank in Find("stones").transform) Assert.True(plank.localPosition.y < -5);
    }

    [Fact]
    public void APrisonerPatrolsItsStepThenRunsAtTheCharacterAndExplodes()
    {
        PlayPlacedLevel(8);
        Prisoner prisoner = Find("prisoner").GetComponent<Prisoner>();
        HashSet<string> clips = new HashSet<string>();
        // For 360 frames the prisoner must stay between x = 10 and 20 at height 81.1, and it must
        // show both its walk and idle clips.
        for (int i = 0; i < 360; i++)
        {
            Frames(1);
            clips.Add(prisoner.animator.CurrentClip.name);
            Assert.InRange(prisoner.transform.position.x, 10, 20);
            Assert.Equal(81.1f, prisoner.transform.position.y, 1);
        }
        Assert.Subset(new HashSet<string> { "walk", "idle" }, clips);

        // The character and its clone wait by the door until the prisoner charges; one blast
        // kills both.
        EnterDoor(-16);
        Press(KeyCode.C);
        Assert.Equal(2, Gameplay.instance.characters.Count);
        // This waits up to 2400 frames for the count to change. The Empty assertion then fails
        // both on a timeout and when only one of the two dies.
        for (int i = 0; i < 2400 && Gameplay.instance.characters.Count == 2; i++) Frames(1);
        Assert.Empty(Gameplay.instance.characters);
        Assert.False(prisoner.gameObject.activeSelf);
        Assert.NotNull(Find("explosion(Clone)"));
    }

    [Fact]
    public void ARunningPrisonerRunsOnAfterTheCharacterHasLeft()
    {
        PlayPlacedLevel(8);
        Prisoner prisoner = Find("prisoner").GetComponent<Prisoner>();
        EnterDoor(-16);
        // If the run clip never starts, this loop simply ends after 2400 frames and the per-frame
        // assertions below fail.
        for (int i = 0; i < 2400 && prisoner.animator.CurrentClip.name != "run"; i++) Frames(1);
        // Back through the door before it comes: no pause of its patrol stops the run.
        Press(KeyCode.E);
        for (int i = 0; i < 300; i++)
        {
            Frames(1);
            Assert.Equal("run", prisoner.animator.CurrentClip.name);
        }
    }

    [Fact]
    public void TheHelmetedForesterKillsOnTouchAndTheCalledSawCutsTheOther()
    {
        PlayPlacedLevel(8);
        EnterDoor(-19);
        WalkTo(-13);
        // Pressing E at x = -13 uses the caller, which puts up the saw message and switches the
        // caller to its callerOn clip.
        Press(KeyCode.E);
        Assert.Equal("THE SAW WILL CLEAR THE WAY. STAND BACK.", HudText);
        Assert.Equal("callerOn", Find("caller").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        GameObject forester = Find("forester");
        // Within 300 frames the forester must be gone, the cart must stop at x = 8, the caller
        // must switch off and the HUD must be cleared.
        Frames(300);
        Assert.False(forester.activeSelf);
        Assert.Equal(8, Find("cart").transform.position.x, 2);
        Assert.Equal("callerOff", Find("caller").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        Assert.Equal("", HudText);

        // Walking back to the door reaches the other forester, and touching it must kill the only
        // character.
        WalkTo(-19);
        Assert.Empty(Gameplay.instance.characters);
        Assert.True(Find("foresterByTheDoor").activeSelf);
    }

    [Fact]
    public void TheTrainSpeakersLinesEndInTheCrashTheWhiteFlashAndTheNextLevel()
    {
        PlayPlacedLevel(8);
        EnterDoor(4);
        WalkTo(-10);
        Assert.Equal("NEXT STOP: THE END OF THE LINE.", HudText);
        Frames(120);
        // The lines change after 120 frames.
        Assert.Equal("HOLD ON, THE BRIDGE IS OUT!", HudText);
        // The last line has no clip of its own: it shows for 3 s.
        Frames(182);
        // By the end of these frames the crash sound, the shake and the white flash must all have
        // started together.
        Assert.True(Playing("trainCrash"));
        Assert.True(Shaking);
        Assert.True(FadeWhite.gameObject.activeSelf);
        Frames(140);
        // The black fade must reach at least half alpha within 140 frames, and the game-over menu
        // must be on top 130 frames after that.
        Assert.InRange(FadeBlack.color.a, 0.5f, 1);
        Frames(130);
        Assert.Equal("gameOverMenu", Top.id);
    }

    [Fact]
    public void TheLevelRewindOpensTheRewindMenuThreeSecondsAfterEnteringAndItLeadsOn()
    {
        PlayPlacedLevel(8);
        EnterDoor(7);
        WalkTo(-10);
        Frames(120);
        // At 120 frames the ordinary GUI menu is still on top, and the rewind menu takes over
        // within the next 60 frames.
        Assert.Equal("guiMenu", Top.id);
        Frames(60);
        Assert.Equal("rewindMenu", Top.id);
        // The test expects time to be paused while the rewind menu shows, yet it still expects the
        // game-over menu to appear 150 frames later.
        Assert.Equal(0, Time.timeScale);
        Frames(150);
        Assert.Equal("gameOverMenu", Top.id);
    }

    [Fact]
    public void TheZombieHelmetCarriesACapturedCharacterAlongItsWaypoints()
    {
        PlayPlacedLevel(8);
        EnterDoor(10);
        WalkTo(-10.5f);
        GameObject helmet = Find("zombieHelmet");
        Assert.Equal("Fly", State);
        Assert.Same(helmet.transform, Character.gameobject.transform.parent);
        // On capture the character is switched to the Fly state, parented to the helmet and
        // snapped to x = -10.
        Assert.Equal(-10, Character.position.x, 2);
        Frames(185);
        Assert.Equal(-1.1f, Character.gameobject.transform.localPosition.y, 2);
        Frames(240);
        // The helmet at 243 and the character at 241.9 keep the 1.1 local offset checked above,
        // because 243 - 1.1 = 241.9.
        Assert.Equal(243, helmet.transform.position.y, 1);
        Assert.Equal(241.9f, Character.position.y, 1);
        Frames(200);
        Assert.Equal(6, helmet.transform.position.x, 1);
        // At the end of the route the character is handed back to the level transform and set down
        // at (6, 240).
        Assert.Same(LevelManager.instance.level.transform, Character.gameobject.transform.parent);
        Assert.Equal(240, Character.position.y, 1);
        Assert.Equal(6, Character.position.x, 1);
    }

    [Fact]
    public void TheZombieHelmetTakesNoOtherCharacterWhileItCarriesOne()
    {
        PlayPlacedLevel(8);
        EnterDoor(10);
        ICharacter first = Character;
        // One frame of walking right, then C makes a clone. After 30 frames Character refers to
        // the clone, which is the one that gets captured.
        Press(KeyCode.RightArrow, 1);
        Press(KeyCode.C);
        Frames(30);
        ICharacter clone = Character;
        WalkTo(-10.5f);
        Assert.Equal("Fly", State);
        Press(KeyCode.S);
        // S must switch control back to the first character while the clone is being carried.
        Assert.Same(first, Character);
        WalkTo(-11.5f);
        Transform helmet = Find("zombieHelmet").transform;
        // This waits up to 600 frames for the helmet to rise to 240.9 before the first character
        // walks under it at x = -10.7.
        for (int i = 0; i < 600 && helmet.position.y < 240.9f; i++) Frames(1);
        WalkTo(-10.7f);
        Assert.NotEqual("Fly", State);
        Frames(360);
        // After 360 frames the carried clone must be released back into the level.
        Assert.Same(LevelManager.instance.level.transform, clone.gameobject.transform.parent);
    }

    private static Vector3 Camera => Main.instance.gameplayCamera.transform.position;

    /// <summary>
    /// The shake counts as running only while the private offset is above zero.
    /// </summary>
    private static bool Shaking => (float)View.Field(Main.instance.cameraScript, "_shakeOffset") > 0;

    private static tk2dSprite FadeBlack => (tk2dSprite)View.Field(UIManager.instance, "_fadeBlack");

    private static tk2dSprite FadeWhite => (tk2dSprite)View.Field(UIManager.instance, "_fadeWhite");

    private static string HudText => ((tk2dTextMesh)View.Field(UIManager.instance.guiMenu, "_text")).text;

    /// <summary>
    /// This cast fails if the named field is not a tk2dTextMesh, and it throws if the field holds
    /// null.
    /// </summary>
    private static string Text(object owner, string field) => ((tk2dTextMesh)View.Field(owner, field)).text;

    private static bool Playing(string clip)
    {
        // Checks every AudioSource on the sound manager's object and skips sources with no clip.
        // It matches by clip name, so any source playing that clip counts.
        foreach (AudioSource source in SoundManager.instance.GetComponents<AudioSource>())
        {
            if (source.isPlaying && source.clip != null && source.clip.name == clip) return true;
        }
        return false;
    }

    /// <summary>
    /// Walks from the start to the first room's door at x and goes through it.
    /// </summary>
    private static void EnterDoor(float x)
    {
        WalkTo(x);
        Press(KeyCode.E);
        // The 100 frames let the door move the character into the next room before the caller's
        // assertions run.
        Frames(100);
    }

}
