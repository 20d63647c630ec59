using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What Character.Press leaves where a press squeezed the character: the flattened body that fades
/// out, and the burst beside it.
/// </summary>
public static class MovesPrefab
{
    [Resource("prefabs/character_smashed")]
    private static GameObject BuildSmashed()
    {
        GameObject go = Prefab.Go("character_smashed");
        Prefab.Add<CharacterSmashed>(go, "_sprite", EffectPrefab.Sprite(go, "character_smashed"),
            "_ps", Prefab.Go("particles", go, 0, 0.3f).AddComponent<ParticleSystem>());
        return go;
    }

    /// <summary>
    /// Played once: VFX removes it when its clip ends.
    /// </summary>
    [Resource("prefabs/characterPressFx")]
    private static GameObject BuildPressFx() => EffectPrefab.Effect("characterPressFx", 6);
}
