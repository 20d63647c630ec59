using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character as the three pooled prefabs that Gameplay.AddCharacter joins: the legs with the
/// Character component (the root, whose position is the feet), the physical body held to the legs
/// by the legs' fixed joint, and the visuals that follow the root every frame.
/// </summary>
public static class CharacterPrefab
{
    public const int LAYER = 10;

    /// <summary>
    /// The 30000 jump force on the body gives the joined pair (legs + body) 30000 × 0.02 / 80 =
    /// 7.5 units/s up, a jump of about 2.9 units.
    /// </summary>
    public const float LEGS_MASS = 30;
    public const float BODY_MASS = 50;

    /// <summary>
    /// The walk torque of 400 on the 0.6 × 0.6 wheel (inertia 1.8) settles at 400 × 57.3 / (1.8 ×
    /// 20) ≈ 640 degrees/s, which rolls the character at about 3.3 units/s.
    /// </summary>
    public const float LEGS_ANGULAR_DRAG = 20;

    private static readonly string[] LOOPING =
    {
        "walk_unarmed", "idle_unarmed", "jump_unarmed", "doubleJump_unarmed", "fall", "bent_unarmed", "bentIdle_unarmed",
        "crouch", "crouchIdle", "push", "push_walk", "lay", "fly",
        "walk_armed", "idle_armed", "jump_armed", "doubleJump_armed", "fall_armed", "bent_armed", "bentIdle_armed", "frozen", "frozenWalk",
        "walk_rough", "idle_rough", "rough_jump", "bent_rough", "bentIdle_rough", "crouch_rough", "crouchIdle_rough", "rough_pushwalk",
        "frozen_rough", "frozenWalk_rough", "wind_walk", "wind_idle",
    };

    /// <summary>
    /// The states wait for these to end (AnimationCompleted), so they play once and briefly.
    /// </summary>
    private static readonly string[] ONCE = { "landing", "landing_armed", "standup", "kick_armed", "kick_armed_bent", "rough_no" };

    /// <summary>
    /// The legs: a solid box whose bottom is the root (the feet) and which the walk torque rolls
    /// along the floor. The audio source sits on a child, which also keeps the root from turning
    /// with the wheel and carrying the box's offset round.
    /// </summary>
    [Resource("prefabs/character")]
    private static GameObject BuildCharacter()
    {
        GameObject go = Part("character", null, 0, "character");
        Prefab.Add<Rigidbody2D>(go, "mass", LEGS_MASS, "angularDrag", LEGS_ANGULAR_DRAG, "freezeRotation", true);
        Prefab.Box(go, 0.6f, 0.6f, false).offset = new Vector2(0, 0.3f);
        AudioSource sound = Part("sound", go, 0).AddComponent<AudioSource>();
        Prefab.Add<Character>(go, "_joint", go.AddComponent<FixedJoint2D>(), "_as", sound);
        return go;
    }

    /// <summary>
    /// The body above the legs (the standing shape of BodyModeStand), a ground sensor just below
    /// the feet and narrower than the legs (so a wall beside them is not ground), a body sensor
    /// over the whole character and the head that other characters land on.
    /// </summary>
    [Resource("prefabs/character_physical_body")]
    private static GameObject BuildPhysicalBody()
    {
        GameObject go = Part("character_physical_body", null, 0);
        Rigidbody2D body = Prefab.Add<Rigidbody2D>(go, "mass", BODY_MASS, "freezeRotation", true);
        BoxCollider2D shape = Prefab.Box(Part("shape", go, 0.85f, "character"), 0.6f, 1.1f, false);

        GameObject feet = Part("groundSensor", go, 0);
        Prefab.Box(feet, 0.5f, 0.2f);
        GameObject sensor = Part("bodySensor", go, 0.7f);
        Prefab.Box(sensor, 0.5f, 1.3f);
        GameObject top = Part("top", go, 1.4f, "characterTop");
        Prefab.Box(top, 0.5f, 0.1f);

        Prefab.Add<CharacterPhysicalBody>(go, "_body", body, "_bodyShape", shape, "_groundSensor", feet.AddComponent<GroundSensor>(),
            "_bodySensor", sensor.AddComponent<BodySensor>(), "_characterTop", top.AddComponent<CharacterTop>());
        return go;
    }

    /// <summary>
    /// The sprite and its animator with every clip the behaviours play, the dust effects and the
    /// light behind the character. Facing is the root's scale.
    /// </summary>
    [Resource("prefabs/character_visuals")]
    private static GameObject BuildVisuals()
    {
        GameObject go = Prefab.Go("character_visuals");
        tk2dSprite sprite = EffectPrefab.Sprite(go, "character");
        List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
        foreach (string name in LOOPING) clips.Add(new tk2dSpriteAnimationClip(name, name.Contains("rough") ? 18 : 8, 12, true));
        foreach (string name in ONCE) clips.Add(new tk2dSpriteAnimationClip(name, 3, 15, false));
        tk2dSpriteAnimator animator = Prefab.Add<tk2dSpriteAnimator>(go, "clips", clips);

        GameObject light = Prefab.Go("bgLight", go, 0, 0.7f);
        light.AddComponent<MeshRenderer>();
        Prefab.Add<CharacterVisuals>(go, "_sprite", sprite, "_animator", animator, "_bgLight", EffectPrefab.Sprite(light, "characterLight"),
            "_dust", Particles("dust", go, 0), "_jumpDust", Particles("jumpDust", go, 0), "_zombieEyes", Particles("zombieEyes", go, 1.2f));
        return go;
    }

    /// <summary>
    /// An object of the character's layer, out of the masks that its own rays look at.
    /// </summary>
    private static GameObject Part(string name, GameObject parent, float y, string tag = null)
    {
        GameObject go = Prefab.Go(name, parent, 0, y);
        go.layer = LAYER;
        if (tag != null) go.tag = tag;
        return go;
    }

    private static ParticleSystem Particles(string name, GameObject parent, float y)
    {
        return Prefab.Go(name, parent, 0, y).AddComponent<ParticleSystem>();
    }
}
