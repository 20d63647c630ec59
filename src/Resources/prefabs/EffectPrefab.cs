using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the character spawns through Gameplay.AddGameobject: the bullet and its effects, the
/// clone and disappear effects, the pieces a dead character falls into, and the labels shown over
/// the level (the action key at a door, "full", the suicide countdown).
/// </summary>
public static class EffectPrefab
{
    /// <summary>
    /// The death forces (6000 to 8800 up, up to 3600 sideways) throw pieces of this mass 6 to 9
    /// units/s up; the angular drag slows their spin before they land.
    /// </summary>
    public const float PIECE_MASS = 20;
    public const float PIECE_ANGULAR_DRAG = 5;

    /// <summary>
    /// Pieces and capsules lie on this layer, which the characters walk through and whose bodies
    /// pass through each other (Scenes sets the layer collisions, as the project settings do).
    /// </summary>
    public const int PIECES_LAYER = 11;

    /// <summary>
    /// A trigger moved along its rotation, unmoved by gravity, that leaves a bulletFX where it
    /// stops. Speed 24 is 20 units/s at 60 frames a second (speed × deltaTime × 50).
    /// </summary>
    [Resource("prefabs/bullet")]
    private static GameObject BuildBullet()
    {
        GameObject go = Prefab.Go("bullet");
        Sprite(go, "bullet");
        Prefab.Add<Rigidbody2D>(go, "gravityScale", 0f, "freezeRotation", true);
        Prefab.Box(go, 0.4f, 0.15f);
        Prefab.Add<Bullet>(go, "_speed", 24f, "_fx", "bulletFX");
        return go;
    }

    [Resource("prefabs/bulletAppearVFX")]
    private static GameObject BuildBulletAppear() => Effect("bulletAppearVFX", 3);

    [Resource("prefabs/bulletFX")]
    private static GameObject BuildBulletHit() => Effect("bulletFX", 4);

    [Resource("prefabs/cloneFX")]
    private static GameObject BuildCloneAppear() => Effect("cloneFX", 6);

    /// <summary>
    /// The blast of a jerrycan or a prisoner; what it removes and kills, the code does itself.
    /// </summary>
    [Resource("prefabs/explosion")]
    private static GameObject BuildExplosion() => Effect("explosion", 8);

    /// <summary>
    /// The sprite that fades out where a character vanished, with its particles.
    /// </summary>
    [Resource("prefabs/characterDisappear")]
    private static GameObject BuildDisappear()
    {
        GameObject go = Prefab.Go("characterDisappear");
        Prefab.Add<CharacterDisappear>(go, "_sprite", Sprite(go, "characterDisappear"),
            "_ps", Prefab.Go("particles", go, 0, 0.7f).AddComponent<ParticleSystem>());
        return go;
    }

    [Resource("prefabs/arm")]
    private static GameObject BuildArm() => Piece<CharacterPart>("arm", 0.15f, 0.4f);

    [Resource("prefabs/leg")]
    private static GameObject BuildLeg() => Piece<CharacterPart>("leg", 0.2f, 0.4f);

    [Resource("prefabs/body")]
    private static GameObject BuildBody() => Piece<CharacterPart>("body", 0.5f, 0.5f);

    [Resource("prefabs/ass")]
    private static GameObject BuildAss() => Piece<CharacterPart>("ass", 0.4f, 0.25f);

    [Resource("prefabs/head")]
    private static GameObject BuildHead() => Piece<CharacterPartHead>("head", 0.3f, 0.3f);

    /// <summary>
    /// What the head leaves; it stays until the level is torn down.
    /// </summary>
    [Resource("prefabs/skull")]
    private static GameObject BuildSkull() => Piece<Entity>("skull", 0.3f, 0.3f);

    /// <summary>
    /// The key to press, drawn on a key sprite (hidden when a gamepad shows its glyph instead).
    /// </summary>
    [Resource("prefabs/actionPopup")]
    private static GameObject BuildActionPopup()
    {
        GameObject go = Prefab.Go("actionPopup");
        tk2dSprite key = Sprite(Prefab.Go("button", go), "key_normal");
        tk2dSprite glyph = Sprite(Prefab.Go("buttonJoystick", go, active: false), "buttonJoystick");
        Prefab.Add<ActionPopup>(go, "_text", Prefab.Go("text", key.gameObject).AddComponent<tk2dTextMesh>(), "_button", key, "_buttonJoystick", glyph);
        return go;
    }

    [Resource("prefabs/full")]
    private static GameObject BuildFull()
    {
        GameObject go = Prefab.Go("full");
        Sprite(go, "full");
        go.AddComponent<Full>();
        return go;
    }

    /// <summary>
    /// The icon over the character whose body grows while the suicide counts down.
    /// </summary>
    [Resource("prefabs/suicideIcon")]
    private static GameObject BuildSuicideIcon()
    {
        GameObject go = Prefab.Go("suicideIcon");
        Sprite(go, "suicideIconBack");
        Prefab.Add<SuicideIcon>(go, "_body", Sprite(Prefab.Go("body", go), "suicideIcon").gameObject);
        return go;
    }

    public static tk2dSprite Sprite(GameObject go, string name)
    {
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        sprite.SetSprite(name);
        return sprite;
    }

    /// <summary>
    /// A sprite animation played once (VFX starts it from its first clip and removes the effect
    /// when it ends).
    /// </summary>
    public static GameObject Effect(string name, int frames)
    {
        GameObject go = Prefab.Go(name);
        Sprite(go, name);
        Prefab.Add<tk2dSpriteAnimator>(go, "clips", new List<tk2dSpriteAnimationClip> { new tk2dSpriteAnimationClip(name, frames, 20, false) });
        go.AddComponent<VFX>();
        return go;
    }

    /// <summary>
    /// A piece that falls and lands on the floor. The code places it at the character's feet, so
    /// its box (at most 0.5 high) lies clear above its origin, even on a tilted head, and does
    /// not start out resting on the floor. The sprite sits on a child, so the root does not turn
    /// with the spin and carry the box round.
    /// </summary>
    private static GameObject Piece<T>(string name, float width, float height) where T : Entity
    {
        GameObject go = Prefab.Go(name);
        go.layer = PIECES_LAYER;
        Prefab.Add<Rigidbody2D>(go, "mass", PIECE_MASS, "angularDrag", PIECE_ANGULAR_DRAG);
        Prefab.Box(go, width, height, false).offset = new Vector2(0, 0.3f);
        Sprite(Prefab.Go("sprite", go, 0, 0.3f), name);
        go.AddComponent<T>();
        return go;
    }
}
