using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts the menu prefabs share: the root, the fade, labelled buttons, blocks with their
/// button lists, and the option blocks that the main and the pause menu both hold.
/// </summary>
public static class UiPrefab
{
    public const float ROW = 1.5f;

    /// <summary>
    /// An inactive root at the UI camera's resting height, so the menu's local (0, 0) is the
    /// middle of the screen.
    /// </summary>
    public static GameObject Root(string name)
    {
        return Prefab.Go(name, null, 0, 50, false);
    }

    /// <summary>
    /// Adds the menu component with its fields and an inactive, transparent fade that covers the
    /// screen.
    /// </summary>
    public static T Menu<T>(GameObject root, params object[] fields) where T : Menu
    {
        tk2dSprite fade = Sprite("fade", root, 0, 0, false);
        fade.color = new Color(0, 0, 0, 0);
        fade.transform.localScale = new Vector3(40, 24, 1);
        T menu = Prefab.Add<T>(root, fields);
        Prefab.Set(menu, "_fade", fade);
        return menu;
    }

    public static tk2dSprite Sprite(string name, GameObject parent, float x, float y, bool active = true)
    {
        tk2dSprite sprite = Prefab.Go(name, parent, x, y, active).AddComponent<tk2dSprite>();
        sprite.SetSprite(name);
        return sprite;
    }

    public static tk2dTextMesh Text(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Prefab.Go(name, parent, x, y).AddComponent<tk2dTextMesh>();
    }

    /// <summary>
    /// A button with its trigger collider and a `_txt` child named for its uiNames key.
    /// </summary>
    public static T Button<T>(string name, GameObject parent, float x, float y, string label, float width = 6) where T : GardeVo.Button
    {
        GameObject go = Prefab.Go(name, parent, x, y);
        Prefab.Box(go, width, 1.2f);
        return Prefab.Add<T>(go, "_txt", Text(label, go));
    }

    public static GardeVo.Button Button(string key, GameObject parent, float x, float y)
    {
        return Button<GardeVo.Button>(key, parent, x, y, key);
    }

    /// <summary>
    /// Buttons named for their keys, one under the other from the top row down.
    /// </summary>
    public static List<GardeVo.Button> Column(GameObject parent, float top, params string[] keys)
    {
        List<GardeVo.Button> list = new List<GardeVo.Button>();
        for (int i = 0; i < keys.Length; i++)
        {
            list.Add(Button(keys[i], parent, 0, top - i * ROW));
        }
        return list;
    }

    public static SimpleButton Simple(string name, GameObject parent, float x, float y)
    {
        GameObject go = Prefab.Go(name, parent, x, y);
        Prefab.Box(go, 2, 1.2f);
        return go.AddComponent<SimpleButton>();
    }

    /// <summary>
    /// Adds to the block's object its button list (the buttons in navigation order) and the block
    /// component with the block shown on Cancel and its own fields.
    /// </summary>
    public static T Block<T>(GameObject go, MenuBlock onExit, List<GardeVo.Button> buttons, params object[] fields) where T : MenuBlock
    {
        ButtonList list = Prefab.Add<ButtonList>(go, "_list", buttons);
        T block = Prefab.Add<T>(go, fields);
        Prefab.Set(block, "_buttonList", list);
        Prefab.Set(block, "_blockOnExit", onExit);
        return block;
    }

    /// <summary>
    /// The options block and the gamepad, keyboard and visuals blocks it opens, all inactive
    /// children of the menu: { options, gamepad, keyboard, visuals }.
    /// </summary>
    public static MenuBlock[] OptionBlocks(GameObject menu, MenuBlock mainBlock, float keyboardY)
    {
        GameObject go = Prefab.Go("optionsBlock", menu, 0, 0, false);
        List<GardeVo.Button> b = Column(go, 2.25f, "keyboard", "gamepad", "visuals", "back");
        MenuBlock options = Block<OptionsBlock>(go, mainBlock, b, "_keyboard", b[0], "_gamepad", b[1], "_visuals", b[2], "_back", b[3]);

        go = Prefab.Go("gamepadBlock", menu, 0, 0, false);
        b = Column(go, -6, "back");
        MenuBlock gamepad = Block<GamepadBlock>(go, options, b, "_back", b[0]);

        go = Prefab.Go("visualsBlock", menu, 0, 0, false);
        b = Column(go, 1.5f, "fullscreen", "resolution", "back");
        List<Vector2> resolutions = new List<Vector2> { new Vector2(960, 540), new Vector2(1280, 720), new Vector2(1920, 1080) };
        MenuBlock visuals = Block<VisualsBlock>(go, options, b, "_fullscreen", b[0], "_resolution", b[1], "_resolutionsList", resolutions, "_back", b[2]);

        return new MenuBlock[] { options, gamepad, Keyboard(menu, options, keyboardY), visuals };
    }

    /// <summary>
    /// Two columns of key buttons, each named for the action it rebinds (primary left,
    /// alternative right), listed row by row, then the default and back buttons.
    /// </summary>
    private static MenuBlock Keyboard(GameObject menu, MenuBlock options, float y)
    {
        GameObject go = Prefab.Go("keyboardBlock", menu, 0, y, false);
        string[] actions = { "MoveLeft", "MoveRight", "Jump", "Shoot", "Clone", "Switch", "Action" };
        string[] names = { "_left", "_right", "_jump", "_shoot", "_clone", "_switch", "_select" };
        List<GardeVo.Button> list = new List<GardeVo.Button>();
        List<object> fields = new List<object>();
        for (int i = 0; i < actions.Length; i++)
        {
            ControlsButton key = Button<ControlsButton>(actions[i], go, -3, 6 - i * ROW, "key", 5);
            ControlsButton alternative = Button<ControlsButton>(actions[i] + "Alternative", go, 3, 6 - i * ROW, "key", 5);
            list.Add(key);
            list.Add(alternative);
            fields.AddRange(new object[] { names[i], key, names[i] + "Alternative", alternative });
        }
        GardeVo.Button reset = Button("default", go, 0, -5.25f);
        GardeVo.Button back = Button("back", go, 0, -6.75f);
        list.Add(reset);
        list.Add(back);
        fields.AddRange(new object[] { "_default", reset, "_back", back });
        return Block<KeyboardBlock>(go, options, list, fields.ToArray());
    }
}
