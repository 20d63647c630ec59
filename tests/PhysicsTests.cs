using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// What the levels rest on in the physics: characters standing on characters, riding a moving
/// platform, and held still by a kinematic member of their joint group.
/// </summary>
public class PhysicsTests : GameTest
{
    [Fact]
    public void ACloneStandsOnACloneThatPushesAndCarriesIt()
    {
        PlayLevel(1);
        ICharacter first = Character;
        Press(KeyCode.C);
        Frames(30);
        ICharacter clone = Character;
        Hold(KeyCode.LeftArrow, 200);
        Release(KeyCode.LeftArrow, 30);
        Press(KeyCode.S);
        // Walking into the clone at the wall stops the first character beside it.
        Hold(KeyCode.LeftArrow, 200);
        Assert.InRange(first.position.x, clone.position.x + 0.55f, clone.position.x + 0.7f);
        Hold(KeyCode.Space, 20);
        Release(KeyCode.Space, 1);
        Release(KeyCode.LeftArrow, 120);
        Assert.Equal(1.4f, first.position.y, 1);
        Assert.Equal("Idle", State);
        Assert.Equal("Push", View.State(clone));

        Press(KeyCode.S);
        Hold(KeyCode.RightArrow, 30);
        Assert.Equal("PushWalk", State);
        Assert.Equal(clone.position.x, first.position.x, 1);
        Assert.True(first.position.x > -19.5f);
        Release(KeyCode.RightArrow, 30);
        Press(KeyCode.S);
        Hold(KeyCode.RightArrow, 60);
        Release(KeyCode.RightArrow, 60);
        Assert.Equal(0, first.position.y, 1);
        Assert.Equal("Idle", View.State(clone));
    }

    [Fact]
    public void ACallerSendsTheElevatorUpWithItsRider()
    {
        PlayLevel1With(AddElevator);
        Hold(KeyCode.RightArrow, 60);
        Release(KeyCode.RightArrow, 30);
        Assert.InRange(Character.position.x, -7.2f, -4.8f);
        Press(KeyCode.E);
        Frames(120);
        Assert.Equal(4.5f, Character.position.y, 1);
        Assert.Equal("Idle", State);
    }

    [Fact]
    public void AGiftBoxHoldsTheCharacterWhereItPutsIt()
    {
        PlayLevel1With(AddGiftBox);
        Hold(KeyCode.RightArrow, 40);
        Release(KeyCode.RightArrow, 30);
        Press(KeyCode.E);
        Frames(30);
        Assert.Equal("Inactive", State);
        Assert.Equal(0.8f, Character.position.y, 2);
    }

    private void PlayLevel1With(System.Action<GameObject> place)
    {
        File.WriteAllText(SavePath, "{\"sawSpeech\": true}");
        Boot();
        GameObject asset = ((List<GameObject>)View.Field(LevelManager.instance, "_levels"))[0];
        foreach (Transform child in asset.transform)
        {
            if (child.name == "OBJECTS") Engine.BuildAsset(() => { place(child.gameObject); return child.gameObject; });
        }
        ChooseLevel(1);
    }

    /// <summary>
    /// A box at x -8 whose cube clip takes a second to close over the character.
    /// </summary>
    private static void AddGiftBox(GameObject objects)
    {
        GameObject go = Prefab.Go("giftBox", objects, -8, 1);
        Prefab.Box(go, 1.5f, 2);
        tk2dSpriteAnimator cube = Prefab.Add<tk2dSpriteAnimator>(Prefab.Go("cube", go, active: false), "clips", new List<tk2dSpriteAnimationClip> { new tk2dSpriteAnimationClip("cube", 10, 10, false) });
        Prefab.Add<GiftBox>(go, "_doors", new List<GameObject> { Prefab.Go("door1", go), Prefab.Go("door2", go) }, "_gift", Prefab.Go("gift", go, 0, 1.5f),
            "_bodySprite", EffectPrefab.Sprite(go, "giftBoxBody"), "_ps", Prefab.Go("ps", go).AddComponent<ParticleSystem>(),
            "_psTop", Prefab.Go("psTop", go).AddComponent<ParticleSystem>(), "_cube", cube);
    }

    /// <summary>
    /// A kinematic platform flush with the floor at x -6 and the caller beside its middle that
    /// sends it up to 4.5.
    /// </summary>
    private static void AddElevator(GameObject objects)
    {
        GameObject go = Prefab.Go("elevator", objects, -6, -0.5f);
        go.tag = "walkable";
        go.layer = Scenes.TERRAIN_LAYER;
        Prefab.Add<Rigidbody2D>(go, "isKinematic", true);
        Prefab.Box(go, 3, 1, false);
        Elevator elevator = Prefab.Add<Elevator>(go, "_door1", Prefab.Go("door1", go, -1.5f, 1.5f), "_door2", Prefab.Go("door2", go, 1.5f, 1.5f), "_speed", 200f);
        GameObject caller = Prefab.Go("caller", objects, -6, 1);
        Prefab.Box(caller, 1, 2);
        Prefab.Add<tk2dSpriteAnimator>(caller, "clips", new List<tk2dSpriteAnimationClip> { new tk2dSpriteAnimationClip("on", 1, 1, true), new tk2dSpriteAnimationClip("off", 1, 1, true) });
        Prefab.Add<Caller>(caller, "_objToMove", elevator, "_point", new Vector3(-6, 4, 0), "_stateOn", "on", "_stateOff", "off");
    }
}
