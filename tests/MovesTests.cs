/*
 * Drives level 5 through the GameTest harness: each test loads the placed level, feeds simulated
 * keys frame by frame and asserts on the focused character's state name, its position and the live
 * objects. StandUp, JumpPit, WalkTo, HoldUntil and Until chain into longer sequences, and most
 * tests begin with StandUp so the character is upright first. A key set with Input.SetKey stays
 * held across helper calls until released, so an arrow left held by JumpPit or HoldUntil carries
 * into the next step. Until and HoldUntil only cap their waits, so the assertions after them check
 * which state was actually reached.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 5, the character's moves: the lying start, bending and crouching in the tunnel, the
/// press, the kick, carrying a clone, bare clones, the wind pocket, deaths and the checkpoint, and
/// the camera.
/// </summary>
public class MovesTests : GameTest
{
    [Fact]
    public void TheCharacterStartsLyingAndStandsUpToIdle()
    {
        PlayPlacedLevel(5);
        Assert.Equal("Lay", State);
        // Sixty frames with no input show the lying pose does not end on its own; only the Space
        // press below starts standing up.
        Frames(60);
        Assert.Equal("Lay", State);

        Press(KeyCode.Space);
        Assert.Equal("StandUp", State);
        // Standing up begins on the floor, at height zero to two decimals, and has settled into
        // Idle fifteen frames later.
        Assert.Equal(0, Character.position.y, 2);
        Frames(15);
        Assert.Equal("Idle", State);
    }

    /// <summary>
    /// Bending and crouching keep the sideways speed; the floor's friction stops the character
    /// where it is let go.
    /// </summary>
    [Fact]
    public void ALowCeilingBendsTheCharacterALowerOneCrouchesItItStopsWhereLetGoAndStandsPastThem()
    {
        StandUp();
        JumpPit();
        // JumpPit leaves right held, so the character keeps walking into the tunnel until the
        // first ceiling bends it, which happens between x 23.4 and 24.
        Assert.Equal("Bent", HoldUntil(KeyCode.RightArrow, "Bent", 400));
        Assert.InRange(Character.position.x, 23.4f, 24);
        // Thirty more frames bent under the ceiling, then letting go must give BentIdle with no
        // drift, which AssertStays checks.
        Hold(KeyCode.RightArrow, 30);
        Release(KeyCode.RightArrow);
        Assert.Equal("BentIdle", State);
        AssertStays();

        // Further right, the lower ceiling makes it crouch at about x 27.
        Assert.Equal("Crouch", HoldUntil(KeyCode.RightArrow, "Crouch", 600));
        Assert.InRange(Character.position.x, 26.9f, 27.1f);
        Hold(KeyCode.RightArrow, 30);
        Release(KeyCode.RightArrow);
        Assert.Equal("CrouchIdle", State);
        AssertStays();

        // Walking back left passes through Bent again and turns into Walk once the character is
        // clear of the ceiling, between x 23 and 23.6.
        Assert.Equal("Bent", HoldUntil(KeyCode.LeftArrow, "Bent", 200));
        Assert.Equal("Walk", HoldUntil(KeyCode.LeftArrow, "Walk", 400));
        Assert.InRange(Character.position.x, 23, 23.6f);
    }

    /// <summary>
    /// Passes only if the x position drifts by no more than 0.1 either way over sixty frames, which
    /// shows friction holds the character where the key was let go.
    /// </summary>
    private static void AssertStays()
    {
        float x = Character.position.x;
        Frames(60);
        Assert.InRange(Character.position.x, x - 0.1f, x + 0.1f);
    }

    /// <summary>
    /// The clone appears 0.5 ahead, inside its maker; the two are moved apart and both land.
    /// </summary>
    [Fact]
    public void ACloneMadeAtTheTopOfAJumpAndItsMakerBothLand()
    {
        StandUp();
        ICharacter first = Character;
        Press(KeyCode.Space);
        // Twenty-five frames after the jump the character is above height 2.5, near the top, when
        // C makes the clone; first keeps the maker because Character now follows the clone.
        Frames(25);
        Press(KeyCode.C);
        Assert.True(first.position.y > 2.5f);
        Frames(90);
        // Ninety frames are enough for both to fall and land; View.State reads the maker's state,
        // since State follows the focused clone.
        Assert.Equal("Idle", View.State(first));
        Assert.Equal(0, first.position.y, 1);
        Assert.Equal("Idle", State);
        Assert.Equal(0, Character.position.y, 1);
    }

    [Fact]
    public void APressSinkingOnACharacterSmashesIt()
    {
        StandUp();
        // At x 3.5 the character stands under the press; C leaves a clone there and the focused
        // character walks on to 7, so the press lands on the one left behind.
        WalkTo(3.5f);
        ICharacter first = Character;
        Press(KeyCode.C);
        WalkTo(7);
        Until(() => Gameplay.instance.characters.Count == 1, 150);
        Assert.Single(Gameplay.instance.characters);
        Assert.NotSame(first, Character);
        Assert.Single(Live<CharacterSmashed>());
        // The smashed body lies between x 3.5 and 3.8, and sixty frames later the press has risen
        // back above height 2.
        Assert.InRange(Live<CharacterSmashed>()[0].transform.position.x, 3.5f, 3.8f);
        Assert.Contains(Live<VFX>(), v => v.name.StartsWith("characterPressFx"));
        Frames(60);
        Assert.True(ThePress().transform.position.y > 2);
    }

    /// <summary>
    /// The crushed character goes back to the pool standing, free to jump; the clone that reuses it
    /// mid-air has neither jump left, like a fresh one.
    /// </summary>
    [Fact]
    public void ACloneReusingACrushedCharacterMidAirCannotJump()
    {
        StandUp();
        WalkTo(3.5f);
        ICharacter first = Character;
        Press(KeyCode.C);
        WalkTo(7);
        // Same crushing setup as the test above; the ten extra frames let the removal settle
        // before the jump.
        Until(() => Gameplay.instance.characters.Count == 1, 150);
        Frames(10);

        Press(KeyCode.Space);
        Frames(10);
        Press(KeyCode.C);
        // The clone made ten frames into the jump reuses the crushed object, is already airborne
        // and in Fall, and two Space presses leave it in Fall.
        Assert.Same(first, Character);
        Assert.True(Character.position.y > 0.5f);
        Assert.Equal("Fall", State);
        Press(KeyCode.Space);
        Assert.Equal("Fall", State);
        Press(KeyCode.Space);
        Assert.Equal("Fall", State);
    }

    [Fact]
    public void ShootingAtACrateKicksItAndUnderACeilingTheKickIsBent()
    {
        StandUp();
        WalkTo(-3.5f);
        // Walking left into the crate for twenty frames leaves the character beside it; releasing
        // must give Idle before X is tried.
        Hold(KeyCode.LeftArrow, 20);
        Release(KeyCode.LeftArrow);
        Assert.Equal("Idle", State);
        Crate crate = Live<Crate>(false)[0];
        Press(KeyCode.X);
        Assert.Equal("Kick", State);
        // Beside the crate, X kicks instead of shooting, so no bullet is spawned.
        Assert.Empty(Live<Bullet>());
        Frames(10);
        // Ten frames in, the crate's sprite name ends in "_h", and twenty frames after that the
        // thirty-frame kick is over and the character is back in Idle.
        Assert.EndsWith("_h", crate.GetComponent<tk2dSprite>().spriteName);
        Frames(20);
        Assert.Equal("Idle", State);

        JumpPit();
        HoldUntil(KeyCode.RightArrow, "Bent", 400);
        // At x 26.6 the character stands bent under the ceiling, so X gives the bent kick, which
        // also returns within thirty frames.
        WalkTo(26.6f);
        Assert.Equal("BentIdle", State);
        Press(KeyCode.X);
        Assert.Equal("KickBent", State);
        Frames(30);
        Assert.Equal("BentIdle", State);
    }

    [Fact]
    public void ACloneLandedOnAnotherIsPushedAndCarriedUntilItStepsOff()
    {
        StandUp();
        ICharacter first = Character;
        Press(KeyCode.C);
        ICharacter clone = Character;
        Frames(10);
        // Holding Space while walking left for eighteen frames makes the clone jump onto its
        // maker; eighty frames after left is released it rests on top at height 1.41, and the
        // maker below is in Push.
        Input.SetKey(KeyCode.Space, true);
        Hold(KeyCode.LeftArrow, 18);
        Input.SetKey(KeyCode.Space, false);
        Release(KeyCode.LeftArrow, 80);
        Assert.Equal("Idle", State);
        Assert.Equal(1.41f, clone.position.y, 2);
        Assert.Equal("Push", View.State(first));

        // S moves the focus back to the maker, which walks right carrying the clone more than 0.5
        // along at the same height.
        Press(KeyCode.S);
        float x = clone.position.x;
        Hold(KeyCode.RightArrow, 60);
        Assert.Equal("PushWalk", State);
        Assert.True(clone.position.x > x + 0.5f);
        Assert.Equal(1.41f, clone.position.y, 2);
        Release(KeyCode.RightArrow);
        Assert.Equal("Push", State);

        // S focuses the clone again; walking it left off the maker returns the maker to Idle, and
        // the clone then drops to the floor.
        Press(KeyCode.S);
        Hold(KeyCode.LeftArrow, 40);
        Assert.Equal("Idle", View.State(first));
        Release(KeyCode.LeftArrow, 60);
        Assert.Equal(0, clone.position.y, 2);
    }

    [Fact]
    public void WithNoCapsulesLeftACloneIsBareAndALoneBareCloneRestartsTheLevel()
    {
        StandUp();
        WalkTo(3);
        // Three clones under the press spend every capsule, leaving four characters and none in
        // the focused gun.
        Press(KeyCode.C);
        Press(KeyCode.C);
        Press(KeyCode.C);
        Assert.Equal(4, Gameplay.instance.characters.Count);
        Assert.Equal(0, Character.gun.capsules);
        WalkTo(7);
        // Walking to 7 leaves the other three under the press, and all three are smashed.
        Until(() => Gameplay.instance.characters.Count == 1, 150);
        Assert.Single(Gameplay.instance.characters);
        Assert.Equal(3, Live<CharacterSmashed>().Count);
        Frames(30);

        WalkTo(4);
        ICharacter last = Character;
        // With no capsule left, C makes a bare clone, which has no gun; its X and a further C only
        // play "rough_no", with no bullet and no new character.
        Press(KeyCode.C);
        Assert.Equal(2, Gameplay.instance.characters.Count);
        Assert.True(Character.isRough);
        Assert.IsType<CharacterGunNone>(Character.gun);
        Press(KeyCode.X);
        Assert.Equal("rough_no", Character.animator.CurrentClip.name);
        Assert.Empty(Live<Bullet>());
        Frames(20);
        Press(KeyCode.C);
        Assert.Equal("rough_no", Character.animator.CurrentClip.name);
        Assert.Equal(2, Gameplay.instance.characters.Count);

        Hold(KeyCode.LeftArrow, 10);
        Assert.Equal("WalkRough", State);
        WalkTo(1.5f);
        Press(KeyCode.Space);
        Assert.Equal("RoughJump", State);
        // After the 150-frame wait the character list is empty, and 300 more frames bring the
        // level back with one lying character that is not bare.
        Until(() => Gameplay.instance.characters.Count == 1, 150);
        Assert.Empty(Gameplay.instance.characters);
        Frames(300);
        Assert.Single(Gameplay.instance.characters);
        Assert.Equal("Lay", State);
        Assert.False(Character.isRough);
    }

    [Fact]
    public void TheWindPocketBlowsTheArmedCharacterAndLetsItGo()
    {
        StandUp();
        WalkTo(-2.5f);
        Input.SetKey(KeyCode.LeftArrow, true);
        Press(KeyCode.Space);
        // Left stays held from before the jump, so the character walks into the wind pocket, where
        // it loses its arms, and thirty more frames blow it to about x -13.7.
        Assert.Equal("WalkWind", HoldUntil(KeyCode.LeftArrow, "WalkWind", 150));
        Assert.False(Character.isArmed);
        Hold(KeyCode.LeftArrow, 30);
        Assert.Equal(-13.7f, Character.position.x, 1);
        Release(KeyCode.LeftArrow);
        Assert.Equal("IdleWind", State);

        // Inside the pocket the jump, fall and rest states have wind variants, each about fifty
        // frames long.
        Press(KeyCode.Space);
        Assert.Equal("JumpWind", State);
        Frames(50);
        Assert.Equal("FallWind", State);
        Frames(50);
        Assert.Equal("IdleWind", State);

        // Walking right out of the pocket gives plain Walk and re-arms the character between x
        // -12.5 and -12.
        Assert.Equal("Walk", HoldUntil(KeyCode.RightArrow, "Walk", 500));
        Assert.True(Character.isArmed);
        Assert.InRange(Character.position.x, -12.5f, -12);
    }

    [Fact]
    public void ThePitFlingsTheBodyTheFocusPassesOnAndTheLastDeathRestartsAtTheCheckpoint()
    {
        StandUp();
        WalkTo(15.4f);
        Press(KeyCode.LeftArrow, 1);
        ICharacter first = Character;
        Press(KeyCode.C);
        ICharacter clone = Character;
        // The clone made at the pit edge has two capsules; S returns the focus to the maker, which
        // is then walked into the pit.
        Assert.Equal(2, clone.gun.capsules);
        Press(KeyCode.S);
        Assert.Same(first, Character);

        HoldUntilDeath();
        Assert.Same(clone, Gameplay.instance.characters[0].GetComponent<ICharacter>());
        // The maker's death leaves the clone as the only character, breaks the body into four
        // parts and flings the head upward faster than 3; the focus is null until, ten frames
        // later, it passes to the clone.
        Assert.Equal(4, Live<CharacterPart>().Count);
        Assert.True(Live<CharacterPartHead>()[0].GetComponent<Rigidbody2D>().velocity.y > 3);
        Assert.Null(Character);
        Frames(10);
        Assert.Same(clone, Character);

        // With the clone dead too no character is left, and 300 frames later the level restarts at
        // the checkpoint, x 15, lying with two capsules; levelNum 4 is this level, one lower than
        // the placed number 5.
        HoldUntilDeath();
        Assert.Empty(Gameplay.instance.characters);
        Frames(300);
        Assert.Equal(4, LevelManager.instance.levelNum);
        Assert.Equal("Lay", State);
        Assert.Equal(15, Character.position.x, 2);
        Assert.Equal(2, Character.gun.capsules);
    }

    /// <summary>
    /// Walks the focused character right (into the pit) until one character fewer is left.
    /// </summary>
    private static void HoldUntilDeath()
    {
        // The count is taken before walking, so the wait ends on the first death whatever the
        // number of characters; right is released afterwards so the next step starts with no key
        // held.
        int count = Gameplay.instance.characters.Count;
        Input.SetKey(KeyCode.RightArrow, true);
        Until(() => Gameplay.instance.characters.Count < count, 150);
        Release(KeyCode.RightArrow, 6);
    }

    [Fact]
    public void TheCameraKeepsToTheRoomMovesToTheNextSliceShakesAndFollows()
    {
        StandUp();
        // At the start the camera stays at x -8 while the character walks to 7, still in area 0.
        Assert.Equal(-8, Camera.x, 2);
        WalkTo(7);
        Assert.Equal(-8, Camera.x, 2);
        Assert.Equal(0, Character.areaCutID);

        // Crossing x 8 moves the character into area 1; the camera is caught mid-move and settles
        // at x 24 thirty frames later.
        WalkTo(8.2f, 2);
        Assert.Equal(1, Character.areaCutID);
        Assert.InRange(Camera.x, -7, 23);
        Frames(30);
        Assert.Equal(24, Camera.x, 2);

        // Walking to 10 starts a shake, read from the private _shakeOffset field, which pulls the
        // camera off 24; after sixty frames the offset is zero and the camera is back at 24, 8.
        WalkTo(10);
        Assert.Equal(0.1f, (float)View.Field(Main.instance.cameraScript, "_shakeOffset"));
        Assert.NotEqual(24, Camera.x, 2);
        Frames(60);
        Assert.Equal(0f, (float)View.Field(Main.instance.cameraScript, "_shakeOffset"));
        Assert.Equal(24, Camera.x, 2);
        Assert.Equal(8, Camera.y, 2);

        // Past the pit the camera follows the character's x to one decimal and keeps its height at
        // 8.
        JumpPit();
        WalkTo(27);
        Frames(30);
        Assert.Equal(Character.position.x, Camera.x, 1);
        Assert.Equal(8, Camera.y, 2);
    }

    /// <summary>
    /// Read anew on every use, so each assertion sees the camera's current position.
    /// </summary>
    private static Vector3 Camera => Main.instance.gameplayCamera.transform.position;

    /// <summary>
    /// Level 5 is loaded and the lying character jumps to its feet.
    /// </summary>
    private void StandUp()
    {
        PlayPlacedLevel(5);
        Press(KeyCode.Space);
        // Twenty frames cover the stand-up, five more than the first test needs to reach Idle.
        Frames(20);
    }

    /// <summary>
    /// Walks right from the start and jumps over the pit, landing near the tunnel.
    /// </summary>
    private static void JumpPit()
    {
        WalkTo(14.5f);
        Input.SetKey(KeyCode.RightArrow, true);
        Press(KeyCode.Space);
        // Right stays held on return, so callers such as HoldUntil keep walking right after the
        // landing.
        Frames(90);
    }

    /// <summary>
    /// Holds the key until the character is in the state or the frames run out; the key stays
    /// held.
    /// </summary>
    private static string HoldUntil(KeyCode key, string state, int max)
    {
        Input.SetKey(key, true);
        Until(() => State == state, max);
        // Returns the state actually reached, so when the frames run out the caller's assertion
        // shows what the state was instead.
        return State;
    }

    private static void Until(System.Func<bool> done, int maxFrames)
    {
        // The condition is checked before each frame, so an already true condition costs no
        // frames; a timeout does not fail, and callers assert afterwards.
        for (int i = 0; i < maxFrames && !done(); i++) Frames(1);
    }

    /// <summary>
    /// Takes the first Press returned; it throws if the level has none.
    /// </summary>
    private static Press ThePress() => Live<Press>(false)[0];

}
