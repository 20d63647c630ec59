/*
 * Drives level 7 with scripted key presses and frame steps, then checks each hazard, the press,
 * the pickups, the charger, the gift box and the breakable crates by their effect on characters,
 * sprites, positions and live objects. Tests for the hazards on the right reach them through
 * WalkRightTo, which holds right and jumps every entry of HAZARDS below the target. Tests on the
 * left go through Arm or ArmAndClone and then WalkTo. Deaths are checked with AssertKilled. Scene
 * objects are looked up by name with FindActive and Child, which return null for an object that is
 * gone or inactive, so Assert.Null checks that something was removed or switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 7: its hazards, press, pickups and crates, reached by walking from the start.
/// </summary>
public class HazardsTests : GameTest
{
    /// <summary>
    /// The hazards right of the start, 11 apart; a jump from 2.5 before one clears it.
    /// </summary>
    private static readonly float[] HAZARDS = { 11, 22, 33, 44, 55, 66, 77, 88, 99 };

    [Theory]
    [InlineData(11)]
    [InlineData(22)]
    [InlineData(55)]
    public void ALaserSpikesAndAMovingLaserKillOnTouchAndThePartsFly(float x)
    {
        // Each case stops 1.5 short of the hazard. For x = 55 the walk jumps 11, 22, 33 and 44 and
        // stops at 53.5, then keeps walking right into the hazard at 55.
        PlayPlacedLevel(7);
        WalkRightTo(x - 1.5f);
        Input.SetKey(KeyCode.RightArrow, true);
        // Steps at most 60 frames, stopping early once the character list is empty, so a hazard
        // that fails to kill ends the loop and AssertKilled fails.
        for (int i = 0; i < 60 && Gameplay.instance.characters.Count > 0; i++) Frames(1);
        Release(KeyCode.RightArrow, 10);
        AssertKilled();
        // Every live part must be above y 0.3, which checks that the parts were thrown up rather
        // than left on the floor.
        Assert.All(Live<CharacterPart>(), p => Assert.True(p.transform.position.y > 0.3f));
    }

    [Fact]
    public void TheSensorLaserFlashesWhenItKills()
    {
        PlayPlacedLevel(7);
        WalkRightTo(42.5f);
        // The ray sprite is captured before the kill, so both sprite-name checks read the same
        // object.
        tk2dSprite ray = Child(FindActive("sensorLaser"), "ray").GetComponent<tk2dSprite>();
        Hold(KeyCode.RightArrow, 30);
        AssertKilled();
        // Right after the kill the ray shows movLaser; 60 frames later it must be back to
        // pixLaser.
        Assert.Equal("movLaser", ray.spriteName);
        Frames(60);
        Assert.Equal("pixLaser", ray.spriteName);
    }

    [Fact]
    public void SteamKillsOnlyWhileItIsOn()
    {
        PlayPlacedLevel(7);
        // Only the hazards at 11 and 22 are jumped, so the character stops just before the steam
        // at 33.
        WalkRightTo(31.5f);
        Collider2D vent = FindActive("steam").GetComponent<Collider2D>();
        while (vent.enabled) Frames(1);
        Hold(KeyCode.RightArrow, 45);
        Release(KeyCode.RightArrow);
        // Having crossed the vent while it was off, the character must still be alive and past it,
        // between 33.5 and 36.
        Assert.InRange(Character.position.x, 33.5f, 36f);
        Input.SetKey(KeyCode.LeftArrow, true);
        while (Gameplay.instance.characters.Count > 0 && Character.position.x > 33) Frames(1);
        Release(KeyCode.LeftArrow);
        // Gives the vent up to 120 frames to come back on; the loop stops early once the character
        // has died.
        for (int i = 0; i < 120 && Gameplay.instance.characters.Count > 0; i++) Frames(1);
        Assert.True(vent.enabled);
        AssertKilled();
    }

    [Fact]
    public void TheLaserLiftComesDownOverTheCharacterAndItsRayKills()
    {
        PlayPlacedLevel(7);
        WalkRightTo(66);
        Transform lift = FindActive("laserElevator");
        float y = lift.position.y;
        Frames(60);
        // Within 60 frames the lift must have dropped by more than 1 while the character is still
        // alive.
        Assert.True(lift.position.y < y - 1);
        Assert.Single(Gameplay.instance.characters);
        Frames(180);
        AssertKilled();
        Frames(120);
        // After the kill the lift returns to a local height of 1.6, checked to two decimals.
        Assert.Equal(1.6f, lift.localPosition.y, 2);
    }

    [Fact]
    public void TheSawCutsTheCapsuleOfTheBoxBeforeItAndTheCharacter()
    {
        PlayPlacedLevel(7);
        // Every hazard from 11 to 66 lies below 74 and is jumped on the way.
        WalkRightTo(74);
        Press(KeyCode.X);
        Frames(10);
        // The shot must have broken the saw's capsule box, and no Capsule may be live, because the
        // saw cut it.
        Assert.Null(FindActive("capsuleBoxSaw"));
        Assert.Empty(Live<Capsule>());
        Hold(KeyCode.RightArrow, 60);
        AssertKilled();
        // The blade sprite switches to its blood variant once it has killed.
        Assert.Equal("circularSawBlood", Child(FindActive("circularSaw"), "saw").GetComponent<tk2dSprite>().spriteName);
    }

    [Fact]
    public void TheSimpleLaserKillsOnceAndItsCircuitBoxGoesOff()
    {
        PlayPlacedLevel(7);
        WalkRightTo(86.5f);
        Hold(KeyCode.RightArrow, 30);
        AssertKilled();
        // After one kill the laser is gone or inactive, and the circuit box no longer has an
        // active light child.
        Assert.Null(FindActive("simpleLaser"));
        Assert.Null(Child(FindActive("circuitBox"), "light"));
    }

    [Fact]
    public void TheTrainFloorTakesTheCharacterApartAndThrowsThePartsSideways()
    {
        PlayPlacedLevel(7);
        // All hazards up to 88 are jumped; the extra jump below is what carries the character onto
        // the train floor.
        WalkRightTo(93);
        Press(KeyCode.Space);
        Hold(KeyCode.RightArrow, 100);
        AssertKilled();
        Frames(10);
        // Ten frames after the kill, every part must be moving left faster than 10 units a second.
        Assert.All(Live<CharacterPart>(), p => Assert.True(p.GetComponent<Rigidbody2D>().velocity.x < -10));
    }

    [Fact]
    public void TheFieldIsOffWhileACharacterStandsOnItsButton()
    {
        PlayPlacedLevel(7);
        WalkRightTo(108);
        // Keeps the character that is left standing on the button so the switch back can be
        // checked by reference.
        ICharacter onButton = Character;
        Press(KeyCode.C);
        Frames(60);
        Hold(KeyCode.RightArrow, 90);
        Release(KeyCode.RightArrow);
        // The clone, now in control, must have walked through the field past 112.5 while both
        // characters still exist.
        Assert.True(Character.position.x > 112.5f);
        Assert.Equal(2, Gameplay.instance.characters.Count);

        // The S key gives control back to the first character, which the Assert.Same confirms.
        Press(KeyCode.S);
        Assert.Same(onButton, Character);
        Hold(KeyCode.LeftArrow, 30);
        Release(KeyCode.LeftArrow);
        Press(KeyCode.S);
        // After the first character has walked off the button, only one character may be left.
        Hold(KeyCode.LeftArrow, 60);
        Assert.Single(Gameplay.instance.characters);
    }

    [Fact]
    public void ThePressIsUpAtTheCloneLimitAndCrushesWhenItSinksAndTheBrokenPressCycles()
    {
        PlayPlacedLevel(7);
        Transform broken = FindActive("pressBroken");
        // Waits up to 300 frames for the broken press to reach its low point of 3, then up to 120
        // frames for it to reach its high point of 4.4, so it is shown to move both ways.
        for (int i = 0; i < 300 && broken.position.y > 3.01f; i++) Frames(1);
        Assert.Equal(3, broken.position.y, 2);
        for (int i = 0; i < 120 && broken.position.y < 4.39f; i++) Frames(1);
        Assert.Equal(4.4f, broken.position.y, 2);

        Transform press = FindActive("press");
        tk2dTextMesh count = Child(press, "count").GetComponent<tk2dTextMesh>();
        // The count text reads characters against the limit; with only the starting character it
        // is 1/1 and the press rests at 4.8.
        Assert.Equal("1/1", count.text);
        Assert.Equal(4.8f, press.position.y, 2);
        // No hazard lies below 5.5, so this only walks under the press.
        WalkRightTo(5.5f);
        Press(KeyCode.C);
        Frames(20);
        // A clone over the limit turns the count to 2/1 and the icon red; 80 frames later the
        // press has sunk and no character is left.
        Assert.Equal("2/1", count.text);
        Assert.Equal("pressIconRed", Child(press, "icon").GetComponent<tk2dSprite>().spriteName);
        Frames(80);
        Assert.True(press.position.y < 4.8f);
        Assert.Empty(Gameplay.instance.characters);
        Assert.NotEmpty(Live<CharacterPart>());
    }

    [Fact]
    public void PickupsArmTheCharacterAndFillItsAmmoAndCapsules()
    {
        PlayPlacedLevel(7);
        // After Arm the gun starts with 10 ammo, 1 capsule and a clone limit of 3; the pickups at
        // -7 and -21 then raise ammo to 25 and capsules to 3.
        Assert.False(Character.isArmed);
        Arm();
        Assert.True(Character.isArmed);
        Assert.Equal(10, Character.gun.ammo);
        Assert.Equal(1, Character.gun.capsules);
        Assert.Equal(3, Character.gun.maxClones);

        WalkTo(-7);
        Assert.Equal(25, Character.gun.ammo);
        WalkTo(-21);
        Assert.Equal(3, Character.gun.capsules);
        Input.SetKey(KeyCode.LeftArrow, true);
        while (Live<Full>().Count == 0) Frames(1);
        Release(KeyCode.LeftArrow);
        Assert.NotNull(FindActive("capsule3"));
        Assert.Equal(3, Character.gun.capsules);
    }

    [Fact]
    public void TheCollectableOverTheFloorIsTakenByAJump()
    {
        PlayPlacedLevel(7);
        // The clone made facing left walks to -25, and the jump takes the collectable hanging
        // above the floor.
        ArmAndClone();
        WalkTo(-25);
        Frames(20);
        Press(KeyCode.Space);
        Frames(30);
        Assert.Equal("collectableMenu", Top.id);
        // The collectable menu opens, and the data manager records radio as collected.
        Assert.True(DataManager.instance.GetCollectableStatus("radio"));
    }

    [Fact]
    public void TheChargerThrowsACapsuleAfterThreeHitsAndRearmsAfterItsWheelClip()
    {
        PlayPlacedLevel(7);
        Arm();
        WalkTo(-11.5f);
        HitThreeTimes();
        Frames(90);
        // Counts thrown capsules plus the gun's, minus the one capsule the gun holds after Arm.
        // For example, one live capsule and 1 in the gun gives 1 + 1 - 1 = 1, meaning exactly one
        // capsule came out of the charger.
        Assert.Equal(1, Live<Capsule>().Count + Character.gun.capsules - 1);

        // Hits while its wheel clip plays are lost.
        HitThreeTimes();
        // 75 frames in, the second round of hits must not have produced a capsule; after 45 more
        // frames a third round does, raising the count to 2.
        Frames(75);
        Assert.Equal(1, Live<Capsule>().Count + Character.gun.capsules - 1);
        Frames(45);
        HitThreeTimes();
        Frames(90);
        Assert.Equal(2, Live<Capsule>().Count + Character.gun.capsules - 1);
    }

    private static void HitThreeTimes()
    {
        // Three shots, with 10 passed to Press each time.
        for (int i = 0; i < 3; i++) Press(KeyCode.X, 10);
    }

    [Fact]
    public void TheGiftBoxTakesTheCharacterInGivesItACapsuleAndPullsItOut()
    {
        PlayPlacedLevel(7);
        ArmAndClone();
        // Holds on to the character that enters the box; the character that comes out must be a
        // different object.
        ICharacter clone = Character;
        WalkTo(-10);
        Press(KeyCode.E);
        // Entering the box makes the character Inactive and gives it one capsule.
        Assert.Equal("Inactive", State);
        Assert.Equal(1, Character.gun.capsules);
        // The box holds the character where it put it until the cube clip ends.
        Frames(30);
        Assert.Equal(0.8f, Character.position.y, 2);
        Frames(70);
        // About 100 frames after entering there is again only one character, and it is not the one
        // that went in.
        Assert.Single(Gameplay.instance.characters);
        Assert.NotSame(clone, Character);
    }

    [Fact]
    public void ACrateBreaksAtTheSecondHitAndTheOneAboveMovesDown()
    {
        // A crate higher up at the mirrored x, across the origin, stands in another column.
        PlayPlacedLevel(7, () =>
        {
            // The crate is added in the callback of PlayPlacedLevel, with 6, its name and 28
            // passed to AddToLevel. A sprite is then built for it, and it is set at local (28,
            // 1.8).
            Crate mirrored = AddToLevel<Crate>(6, "crateMirrored", 28);
            Engine.BuildAsset(() => EffectPrefab.Sprite(mirrored.gameObject, "crate_1"));
            mirrored.transform.localPosition = new Vector3(28, 1.8f, 0);
        });
        ArmAndClone();
        WalkTo(-25);
        Press(KeyCode.X, 10);
        Frames(20);
        Transform low = FindActive("crateLow");
        // The first hit switches the low crate's sprite to a name ending in _h; the second hit
        // removes it and leaves Flinders.
        Assert.EndsWith("_h", low.GetComponent<tk2dSprite>().spriteName);
        Press(KeyCode.X, 10);
        Frames(5);
        Assert.Null(FindActive("crateLow"));
        Assert.NotEmpty(Live<Flinders>());
        Frames(30);
        // The crate above drops to 0.6, while the one at 28 must stay at 1.8.
        Assert.Equal(0.6f, FindActive("crateHigh").position.y, 2);
        Assert.Equal(1.8f, FindActive("crateMirrored").position.y, 2);
    }

    [Fact]
    public void ACapsuleBoxBreaksIntoGlassAndThrowsOutACapsule()
    {
        PlayPlacedLevel(7);
        ArmAndClone();
        WalkTo(-25);
        // Four shots, then a 30-frame pause, then a fifth: after that the box is gone, glass
        // pieces are live and exactly one Capsule was thrown out.
        for (int i = 0; i < 4; i++) Press(KeyCode.X, 10);
        Frames(30);
        Press(KeyCode.X, 10);
        Frames(10);
        Assert.Null(FindActive("capsuleBox"));
        Assert.NotEmpty(Live<VFX>().FindAll(v => v.name.StartsWith("glassPieces")));
        Assert.Single(Live<Capsule>());
    }

    [Fact]
    public void AJerrycanCatchesFireAndItsBlastKillsNearbyRemovesTheCrateOnItAndThrowsTheRockToTheCurb()
    {
        PlayPlacedLevel(7);
        ClearToJerrycan();
        WalkTo(-32.3f);
        // A clone beside it: two characters within 3 of the blast, the clone limit keeping three.
        Press(KeyCode.C);
        Frames(60);
        // With the clone made here there are three characters; after the blast only one is left.
        Assert.Equal(3, Gameplay.instance.characters.Count);
        Press(KeyCode.X);
        Frames(20);
        // The shot must set the jerrycan alight, shown by an active fire(Clone) child.
        Assert.NotNull(Child(FindActive("jerrycan"), "fire(Clone)"));
        Frames(60);
        Assert.Null(FindActive("jerrycan"));
        Assert.NotEmpty(Live<VFX>().FindAll(v => v.name.StartsWith("explosion")));
        Assert.Null(FindActive("crateOnJerrycan"));
        Assert.NotEmpty(Live<Flinders>());
        Assert.Single(Gameplay.instance.characters);
        Frames(60);
        // Sixty frames after the blast, the rock rests at x -40.3, checked to one decimal.
        Assert.Equal(-40.3f, FindActive("crateRock").position.x, 1);
    }

    [Fact]
    public void CratesFallWhenACharacterEntersAndALocalQuakeDropsTheCapsuleBoxCrates()
    {
        PlayPlacedLevel(7);
        ClearToJerrycan();
        // Two shots ignite the jerrycan, which is gone 20 frames later.
        Press(KeyCode.X, 10);
        Press(KeyCode.X);
        Frames(20);
        Assert.Null(FindActive("jerrycan"));
        Frames(120);
        Input.SetKey(KeyCode.LeftArrow, true);
        while (Character.position.x > -37.5f) Frames(1);
        Press(KeyCode.Space);
        Frames(100);
        Release(KeyCode.LeftArrow);
        // The crate that fell on the character's entry rests at 0.6, while the quake crate still
        // stands at 2.
        Assert.Equal(0.6f, FindActive("fallingCrate").position.y, 2);
        Assert.Equal(2, FindActive("quakeCrate").position.y, 2);
        // The character stands on the fallen crate or beside it: from the floor beside it, a
        // jump clears it.
        WalkTo(-44.5f);
        Hold(KeyCode.LeftArrow, 30);
        Press(KeyCode.Space);
        WalkTo(-48.6f);
        Frames(60);
        // After the character goes past -44.5, the quake has dropped the crate to 0.6.
        Assert.Equal(0.6f, FindActive("quakeCrate").position.y, 2);
    }

    /// <summary>
    /// Breaks the crates and the capsule box before the jerrycan and clones again, so that the new
    /// clone picks the box's capsule up and stands 4 from the jerrycan.
    /// </summary>
    private static void ClearToJerrycan()
    {
        // ArmAndClone leaves the clone in control.
        ArmAndClone();
        WalkTo(-25);
        // Shoots at most ten times, 16 frames apart, and stops as soon as the capsule box is gone.
        for (int i = 0; i < 10 && FindActive("capsuleBox") != null; i++)
        {
            Press(KeyCode.X);
            Frames(16);
        }
        Press(KeyCode.C);
        Frames(60);
        WalkTo(-31);
    }

    /// <summary>
    /// Picks the gun up and clones facing left, so that the clone then picks all three capsules
    /// up.
    /// </summary>
    private static void ArmAndClone()
    {
        Arm();
        // A one-frame left press turns the character to face left before the clone is made.
        Press(KeyCode.LeftArrow, 1);
        Press(KeyCode.C);
        Frames(60);
    }

    private static void Arm()
    {
        Input.SetKey(KeyCode.RightArrow, true);
        while (!Character.isArmed) Frames(1);
        Release(KeyCode.RightArrow);
    }

    /// <summary>
    /// Walks right from the start, jumping each hazard before x, and stops at x.
    /// </summary>
    private static void WalkRightTo(float x)
    {
        Input.SetKey(KeyCode.RightArrow, true);
        foreach (float h in HAZARDS)
        {
            // HAZARDS is sorted ascending, so the first entry at or past x ends the jumps; only
            // hazards strictly below x are jumped.
            if (h >= x) break;
            while (Character.position.x < h - 2.5f) Frames(1);
            Press(KeyCode.Space);
            Frames(100);
        }
        while (Character.position.x < x) Frames(1);
        Release(KeyCode.RightArrow);
    }

    /// <summary>
    /// The only character has gone and its pieces fly up.
    /// </summary>
    private static void AssertKilled()
    {
        // Checks only that no character is left, that exactly four CharacterParts are live and
        // that exactly one CharacterPartHead is live.
        Assert.Empty(Gameplay.instance.characters);
        Assert.Equal(4, Live<CharacterPart>().Count);
        Assert.Single(Live<CharacterPartHead>());
    }

    /// <summary>
    /// The active object of that name among the level's OBJECTS.
    /// </summary>
    private static Transform FindActive(string name)
    {
        // Only the first child named OBJECTS under the level is searched; without one the result
        // is null.
        foreach (Transform t in LevelManager.instance.level.transform)
        {
            if (t.name == "OBJECTS") return Child(t, name);
        }
        return null;
    }

    /// <summary>
    /// The active child of that name.
    /// </summary>
    private static Transform Child(Transform parent, string name)
    {
        // Only direct children are searched. The first active match wins, and an object that is
        // inactive anywhere in its hierarchy counts as absent.
        foreach (Transform t in parent)
        {
            if (t.name == name && t.gameObject.activeInHierarchy) return t;
        }
        return null;
    }
}
