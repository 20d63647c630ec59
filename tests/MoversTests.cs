/*
 * Plays level 6, travelling from the hall through linked doors into each room and checking doors,
 * shutter, checkpoints, generator lamps, callers and their movers, levers, lifts, platforms, trap
 * walls and the cage floor. Travel walks to a door, presses E and waits 120 frames, so each test
 * reaches its room by chaining Travel calls from the hall. Ride calls a mover from its caller and
 * checks that the caller shows callerOff afterwards. Moved objects are checked through their world
 * or local positions, usually to two decimals.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 6, the doors and movers: from the hall, a linked door leads to each room.
/// </summary>
public class MoversTests : GameTest
{
    [Fact]
    public void DoorsLeadToTheirLinkedDoorsTheShutterOpensAndCheckpointsKeepThePlace()
    {
        PlayPlacedLevel(6);
        Transform shutter = Find("shutter").transform;
        WalkTo(-13);
        Frames(40);
        // The shutter is closed, with a y scale of 0, at -13, and open, with a scale of 1, once
        // the character stands at -16.
        Assert.Equal(0, shutter.localScale.y, 2);
        WalkTo(-16);
        Frames(40);
        Assert.Equal(1, shutter.localScale.y, 2);
        // Reaching -16 saves a checkpoint of (-16, 1, 0) together with 3 capsules.
        Assert.Equal(new Vector3(-16, 1, 0), DataManager.instance.TempCheckpoint);
        Assert.Equal(3, DataManager.instance.TempCapsules);

        // The clone goes through the new door; the first character is cleared away.
        Press(KeyCode.RightArrow, 1);
        Press(KeyCode.C);
        Frames(30);
        Assert.Equal(2, Gameplay.instance.characters.Count);
        Travel(-3);
        Assert.Single(Gameplay.instance.characters);
        // The clone comes out at 83 and the first character is gone. The checkpoint moves to (83,
        // 0.4) and the saved capsules drop to 2, the one spent on the clone.
        Assert.Equal(83, Character.position.x, 1);
        Assert.Equal(83, DataManager.instance.TempCheckpoint.x, 2);
        Assert.Equal(0.4f, DataManager.instance.TempCheckpoint.y, 2);
        Assert.Equal(2, DataManager.instance.TempCapsules);

        Press(KeyCode.E);
        Frames(120);
        Assert.Equal(-3, Character.position.x, 1);
        Travel(-6);
        // The door at -6 leads to 33 and the character arrives Idle; E there returns to -6.
        Assert.Equal(33, Character.position.x, 1);
        Assert.Equal("Idle", State);
        Press(KeyCode.E);
        Frames(120);
        Assert.Equal(-6, Character.position.x, 1);
    }

    [Fact]
    public void FiveShotsOnTheGeneratorReadyTheCircleDoorToTheNextLevel()
    {
        PlayPlacedLevel(6);
        Travel(-6);
        WalkTo(44);
        for (int i = 0; i < 4; i++) Shoot();
        // Each shot from 44 lights one more lamp.
        Assert.Equal(4, ActiveLamps());
        WalkTo(40);
        Press(KeyCode.E);
        Frames(60);
        // With four lamps the circle door leaves the level number at 5; after the fifth shot it
        // moves on to 6.
        Assert.Equal(5, LevelManager.instance.levelNum);

        WalkTo(44);
        Shoot();
        Assert.Equal(5, ActiveLamps());
        WalkTo(40);
        Press(KeyCode.E);
        Frames(150);
        Assert.Equal(6, LevelManager.instance.levelNum);
    }

    [Fact]
    public void CallersSendTheirMoversWithTheRiderAndTheBrokenElevatorEndsTheLevel()
    {
        // A second caller of the cart stands on the floor past its track and calls it back.
        PlayPlacedLevel(6, () =>
        {
            // Adds a second caller of the cart, with 5 and 94.5 passed to AddToLevel. It gets on
            // and off clips, the cart from LevelAsset(5) as the object to move, and (86, 0, 0) as
            // its point.
            Caller back = AddToLevel<Caller>(5, "cartBack", 94.5f);
            Engine.BuildAsset(() => Prefab.Add<tk2dSpriteAnimator>(back.gameObject, "clips", new List<tk2dSpriteAnimationClip>
            {
                new tk2dSpriteAnimationClip("callerOn", 2, 10, true), new tk2dSpriteAnimationClip("callerOff", 1, 10, true),
            }));
            Prefab.Set(back, "_objToMove", Find(LevelAsset(5).transform, "cart").GetComponent<Cart>());
            Prefab.Set(back, "_point", new Vector3(86, 0, 0));
            Prefab.Set(back, "_stateOn", "callerOn");
            Prefab.Set(back, "_stateOff", "callerOff");
        });
        Travel(-3);
        Ride("cart", 86, 240);
        // The cart carries its rider from 86 to 92; the rider must stand within 0.3 of 92.
        Assert.Equal(92, Find("cart").transform.position.x, 2);
        Assert.InRange(Character.position.x, 91.7f, 92.3f);
        WalkTo(94.5f);
        Press(KeyCode.E);
        Frames(30);
        // Pressing E at the added caller switches it to its on clip.
        Assert.Equal("callerOn", Find("cartBack").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
        // Rides each mover from its caller's x and checks that both the mover and the rider end at
        // its height, then walks 5 on to the next.
        foreach ((string mover, float x, float y) in new[] { ("trainPlatform", 96f, 3f), ("prisonPlatform", 102f, 3f), ("elevator", 108f, 4f) })
        {
            Ride(mover, x, 200);
            Assert.Equal(y, Find(mover).transform.position.y, 2);
            Assert.Equal(y, Character.position.y, 1);
            WalkTo(x + 5);
            Frames(60);
        }
        WalkTo(115);
        Press(KeyCode.E);
        Frames(300);
        // The broken elevator takes the character down to between -12 and -5; 400 frames later the
        // level number is 6.
        Assert.InRange(Character.position.y, -12f, -5f);
        Frames(400);
        Assert.Equal(6, LevelManager.instance.levelNum);
    }

    [Fact]
    public void LeversMoveTheirPlatformAndThePipesFall()
    {
        PlayPlacedLevel(6);
        Travel(0);
        WalkTo(137.5f);
        Press(KeyCode.E);
        Frames(240);
        Assert.Equal(4, Find("leverPlatform").transform.position.y, 2);
        // The handle of lever2 moves with the platform, to 0.5 when the platform is up and to -0.1
        // when it is down.
        Assert.Equal(0.5f, Find(Find("lever2").transform, "lever").transform.localPosition.y, 2);
        Press(KeyCode.E);
        Frames(240);
        Assert.Equal(0, Find("leverPlatform").transform.position.y, 2);
        Assert.Equal(-0.1f, Find(Find("lever2").transform, "lever").transform.localPosition.y, 2);

        // The pipe's sensor is no ground: a jump into it falls on.
        WalkTo(150.5f);
        Input.SetKey(KeyCode.RightArrow, true);
        Press(KeyCode.Space);
        Release(KeyCode.RightArrow, 70);
        // 70 frames after the jump into the pipe the character is still in Fall, since its sensor
        // gives no footing.
        Assert.Equal("Fall", State);
        WalkTo(153);
        WalkTo(155);
        Press(KeyCode.E);
        Frames(120);
        Assert.Equal(0.25f, Find("pipesPlatform").transform.position.y, 2);
        // E at 155 lowers the pipes platform to 0.25 and leaves the pipe at a height of 1.
        Assert.Equal(1, Find("pipe").transform.position.y, 1);
    }

    [Fact]
    public void LiftsCarryTheRiderAndPlatformsStartAsTheCodeStartsThem()
    {
        PlayPlacedLevel(6);
        Travel(3);
        Transform lift = Find("lift").transform;
        WalkTo(182);
        Frames(90);
        // Standing at 182 raises the lift and its rider to 4; stepping back to 180.3 brings it
        // down to 0.
        Assert.Equal(4, lift.position.y, 2);
        Assert.Equal(4, Character.position.y, 1);
        WalkTo(180.3f);
        Frames(90);
        Assert.Equal(0, lift.position.y, 2);

        WalkTo(188);
        float x = Find("horizontalPlatform").transform.position.x;
        Frames(20);
        // Within 20 frames the horizontal platform must have moved but stay within 188 to 190.2.
        Assert.NotEqual(x, Find("horizontalPlatform").transform.position.x);
        Assert.InRange(Find("horizontalPlatform").transform.position.x, 188f, 190.2f);
        WalkTo(192);
        Frames(60);
        Assert.True(Find("platform").transform.position.y > 2.7f);

        // The gun pickup lowers the floor that stood in the way.
        WalkTo(202);
        // Reaching 202 has brought the moving floor down to -1.5.
        Assert.Equal(-1.5f, Find("movingFloor").transform.position.y, 2);
        WalkTo(203);
        for (int i = 0; i < 4; i++) Shoot();
        Frames(240);
        Assert.True(Find("platformEngine").transform.position.y > 3);

        WalkTo(211);
        Frames(150);
        // At 211 the laser elevator carries the character down to -2.5, and the pixLaser object
        // then shows movLaser.
        Assert.Equal(-2.5f, Find("laserElevator").transform.position.y, 2);
        Assert.Equal(-2.5f, Character.position.y, 1);
        Assert.Equal("movLaser", Find("pixLaser").GetComponent<tk2dSprite>().spriteName);
    }

    [Fact]
    public void TrapWallsCloseAndReturnAndLasersSpentOnClonesOpenTheWall()
    {
        PlayPlacedLevel(6);
        Travel(9);
        Transform top = Find("wallTop").transform, bottom = Find("wallBottom").transform;
        // The walls close at 2.5 units a second, whatever the frame rate.
        WalkTo(283, 0);
        float y = top.position.y;
        // Six frames of 1/30 s make 0.2 s; at 2.5 units a second the top wall should drop 0.5.
        for (int i = 0; i < 6; i++) Engine.Frame(1f / 30f);
        Assert.Equal(y - 0.5f, top.position.y, 1);
        Frames(60);
        // Closed, the walls stand at 5 and 1; 150 frames later they are back at 6 and -2.
        Assert.Equal(5, top.position.y, 2);
        Assert.Equal(1, bottom.position.y, 2);
        Frames(150);
        Assert.Equal(6, top.position.y, 2);
        Assert.Equal(-2, bottom.position.y, 2);

        Travel(282);
        Travel(6);
        tk2dTextMesh timer = Find("lostTimer").GetComponent<tk2dTextMesh>();
        // The timer starts at 2, and each clone hit by a laser lowers it by one.
        Assert.Equal("2", timer.text);
        // A clone made on each side of the door steps into its laser and is hit.
        CloneIntoLaser(KeyCode.RightArrow);
        Assert.Equal("1", timer.text);
        // Turns left for one frame so the second clone is made on the other side of the door.
        Press(KeyCode.LeftArrow, 1);
        CloneIntoLaser(KeyCode.LeftArrow);
        Assert.Single(Gameplay.instance.characters);
        Assert.Equal("0", timer.text);
        Frames(200);
        // With the timer at 0 the moving wall rises to 6.
        Assert.Equal(6, Find("movingWall").transform.position.y, 2);
    }

    [Fact]
    public void TheCageFloorDropsThePropsMoveAndTheObstaclesCycle()
    {
        PlayPlacedLevel(6);
        Travel(9);
        WalkTo(292.5f);
        Press(KeyCode.E);
        Frames(60);
        // E at the cage deactivates its floor and drops the character to -1.5; the prop moves past
        // 297.5 and the fan turns.
        Assert.False(Find("cageFloor").activeSelf);
        Assert.Equal(-1.5f, Character.position.y, 1);
        Assert.True(Find("moveTo").transform.position.x > 297.5f);
        Assert.NotEqual(0, Find("fan").transform.localRotation.eulerAngles.z);

        Input.SetKey(KeyCode.RightArrow, true);
        Press(KeyCode.Space);
        WalkTo(304);
        Assert.Equal(-2.3f, Find("obstacle1").transform.position.y, 2);
        Press(KeyCode.E);
        Frames(60);
        // E at 304 raises obstacle1 to 0.5 and lowers obstacle2 to -2.3, and an action popup is
        // present.
        Assert.Equal(0.5f, Find("obstacle1").transform.position.y, 2);
        Assert.Equal(-2.3f, Find("obstacle2").transform.position.y, 2);
        Assert.NotNull(Find("actionPopup(Clone)"));
    }

    /// <summary>
    /// Calls the mover at x from its caller and waits; the caller is off again when it arrives.
    /// </summary>
    private static void Ride(string mover, float x, int frames)
    {
        WalkTo(x);
        Press(KeyCode.E);
        Frames(frames);
        // The caller is looked up as a child named caller of the mover itself.
        Assert.Equal("callerOff", Find(Find(mover).transform, "caller").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
    }

    /// <summary>
    /// A clone walks until a laser hits it, and the focus comes back.
    /// </summary>
    private static void CloneIntoLaser(KeyCode key)
    {
        Press(KeyCode.C);
        Frames(30);
        Input.SetKey(key, true);
        // Holds the key for at most 120 frames, stopping once only one character is left; the
        // release waits 60 more frames.
        for (int i = 0; i < 120 && Gameplay.instance.characters.Count > 1; i++) Frames(1);
        Release(key, 60);
    }

    private static void Shoot()
    {
        Press(KeyCode.X);
        Frames(20);
    }

    private static int ActiveLamps()
    {
        int n = 0;
        // Counts only direct children named lamp, and only those whose own active flag is set.
        foreach (Transform t in Find("generator").transform) n += t.name == "lamp" && t.gameObject.activeSelf ? 1 : 0;
        return n;
    }

    /// <summary>
    /// Walks to the door at x, enters it and waits until the character has come out.
    /// </summary>
    private static void Travel(float x)
    {
        WalkTo(x);
        Press(KeyCode.E);
        // The fixed 120 frames are assumed to cover the door transition.
        Frames(120);
    }

}
