using UnityEngine;

/// <summary>
/// What the tutorials spawn where they stand: the keys of an action (the main and the alternative
/// binding, each drawn on a key sprite) or its gamepad glyph, and the line that explains it. The
/// parts that Show turns on are saved off.
/// </summary>
public static class EventsPrefab
{
    [Resource("prefabs/tutorialKeyboard")]
    private static GameObject BuildTutorialKeyboard()
    {
        GameObject go = Prefab.Go("tutorialKeyboard");
        tk2dSprite button = EffectPrefab.Sprite(Prefab.Go("button", go, active: false), "key_normal");
        tk2dSprite alternative = EffectPrefab.Sprite(Prefab.Go("buttonAlternative", go), "key_normal");
        Prefab.Add<TutorialKeyboard>(go, "_button", button, "_buttonAlternative", alternative, "_txt", Text("txt", go, false),
            "_buttonTxt", Text("buttonTxt", button.gameObject, false), "_buttonAlternativeTxt", Text("buttonAlternativeTxt", alternative.gameObject, true));
        return go;
    }

    [Resource("prefabs/tutorialJoystick")]
    private static GameObject BuildTutorialJoystick()
    {
        GameObject go = Prefab.Go("tutorialJoystick");
        tk2dSprite button = EffectPrefab.Sprite(Prefab.Go("button", go, active: false), "buttonJoystick");
        Prefab.Add<TutorialJoystick>(go, "_button", button, "_txt", Text("txt", go, false));
        return go;
    }

    private static tk2dTextMesh Text(string name, GameObject parent, bool active)
    {
        return Prefab.Go(name, parent, active: active).AddComponent<tk2dTextMesh>();
    }
}
