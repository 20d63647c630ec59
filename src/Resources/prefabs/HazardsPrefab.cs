using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What crates, jerrycans and capsule boxes spawn through Gameplay.AddGameobject: the flinders of
/// a broken crate, the fire of a burning jerrycan, the glass pieces of a broken capsule box and the
/// capsule it (or a charger) throws out.
/// </summary>
public static class HazardsPrefab
{
    /// <summary>
    /// The box and charger forces (about 1000 to 1500) throw a capsule of this mass 1 to 1.5
    /// units/s, so it lands near where it was thrown from.
    /// </summary>
    public const float CAPSULE_MASS = 20;

    [Resource("prefabs/flinders")]
    private static GameObject BuildFlinders()
    {
        GameObject go = Prefab.Go("flinders");
        EffectPrefab.Sprite(go, "flinders");
        go.AddComponent<Flinders>();
        return go;
    }

    /// <summary>
    /// Burns over the jerrycan until the jerrycan removes it.
    /// </summary>
    [Resource("prefabs/fire")]
    private static GameObject BuildFire()
    {
        GameObject go = Prefab.Go("fire");
        EffectPrefab.Sprite(go, "fire");
        go.AddComponent<Entity>();
        return go;
    }

    [Resource("prefabs/glassPieces")]
    private static GameObject BuildGlassPieces() => EffectPrefab.Effect("glassPieces", 6);

    [Resource("prefabs/capsule")]
    private static GameObject BuildCapsule() => Capsule(null, "capsule", 0, 0);

    /// <summary>
    /// A capsule: a small solid box on a child that it lands on, and a wider trigger on the root
    /// that the character's body sensor meets before its legs reach the solid box.
    /// </summary>
    public static GameObject Capsule(GameObject parent, string name, float x, float y)
    {
        GameObject go = Prefab.Go(name, parent, x, y);
        Prefab.Add<Rigidbody2D>(go, "mass", CAPSULE_MASS, "angularDrag", 5f);
        Prefab.Box(go, 1, 1).offset = new Vector2(0, 0.25f);
        GameObject shell = Prefab.Go("shell", go);
        shell.layer = EffectPrefab.PIECES_LAYER;
        Prefab.Box(shell, 0.25f, 0.5f, false).offset = new Vector2(0, 0.25f);
        EffectPrefab.Sprite(Prefab.Go("sprite", go, 0, 0.25f), "capsule");
        go.AddComponent<Capsule>();
        return go;
    }
}
