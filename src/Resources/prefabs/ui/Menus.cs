using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ten menus that UIManager loads. Each root is saved inactive and sits at the UI camera's
/// resting position (0, 50); a local position is a place on the screen (32 x 18 units).
/// </summary>
public static class Menus
{
    /// <summary>
    /// The main block and the option blocks in the middle, the keyboard block 18 lower and the
    /// levels block, the intro video and the skip block 32 to the right, where the camera moves.
    /// </summary>
    [Resource("prefabs/ui/mainMenu")]
    private static GameObject BuildMainMenu()
    {
        GameObject root = UiPrefab.Root("mainMenu");

        GameObject go = Prefab.Go("mainBlock", root);
        List<GardeVo.Button> b = UiPrefab.Column(go, 3.75f, "start", "options", "credits", "trophees", "resetData", "exit");
        MenuBlock main = UiPrefab.Block<MainMenuBlock>(go, null, b, "_start", b[0], "_options", b[1], "_credits", b[2], "_trophees", b[3],
            "_resetData", b[4], "_exit", b[5]);
        MenuBlock[] options = UiPrefab.OptionBlocks(root, main, -18);

        go = Prefab.Go("levelsBlock", root, 32, 0, false);
        tk2dSpriteAnimator preview = Prefab.Add<tk2dSpriteAnimator>(UiPrefab.Sprite("preview", go, 0, 2.5f).gameObject, "clips", new List<tk2dSpriteAnimationClip>());
        b = new List<GardeVo.Button>();
        for (int i = 1; i <= 4; i++)
        {
            b.Add(UiPrefab.Button<GardeVo.Button>(i.ToString(), go, i * 4 - 10, -3, "level" + i, 3));
            preview.clips.Add(new tk2dSpriteAnimationClip("level" + i, 8, 8f, true));
        }
        b.Add(UiPrefab.Button("back", go, 0, -5.5f));
        LevelsBlock levels = UiPrefab.Block<LevelsBlock>(go, main, b, "_level1", b[0], "_level2", b[1], "_level3", b[2], "_level4", b[3], "_back", b[4], "_preview", preview);

        GameObject screen = Prefab.Go("video", root, 32, 0, false);
        screen.AddComponent<MeshRenderer>();
        MyVideo video = Prefab.Add<MyVideo>(screen, "_video", new MovieTexture("intro", 8f, new AudioClip("introSound", 8f)), "_as", screen.AddComponent<AudioSource>());

        go = Prefab.Go("skipBlock", root, 32, 0, false);
        b = new List<GardeVo.Button> { UiPrefab.Button("skip", go, 11, -7.5f) };
        SkipBlock skip = UiPrefab.Block<SkipBlock>(go, null, b, "_skip", b[0]);

        AudioSource music = root.AddComponent<AudioSource>();
        music.clip = new AudioClip("menuMusic", 120f);
        music.loop = true;
        MainMenu menu = UiPrefab.Menu<MainMenu>(root,
            "_mainBlock", main, "_optionsBlock", options[0], "_gamepadBlock", options[1], "_keyboardBlock", options[2], "_visualsBlock", options[3],
            "_levelsBlock", levels, "_skipBlock", skip, "_video", video, "_as", music,
            "_viniette", Prefab.Go("viniette", root), "_wiresFront", Prefab.Go("wiresFront", root, 0, -1.6f),
            "_wires1", Prefab.Go("wires1", root, 0, 0.6f), "_wires2", Prefab.Go("wires2", root, 0, 1.2f),
            "_igg", UiPrefab.Simple("igg", root, -13, -7.5f), "_help", UiPrefab.Simple("help", root, 19, -7.5f),
            "_twitter", UiPrefab.Simple("twitter", root, 11, -7.5f), "_gardevo", UiPrefab.Simple("site", root, 13.5f, -7.5f));
        Prefab.Set(levels, "_menu", menu);
        Prefab.Set(skip, "_menu", menu);
        return root;
    }

    /// <summary>
    /// Gui.Init moves the two bars to the top left corner; the text line sits at the bottom.
    /// </summary>
    [Resource("prefabs/ui/gui")]
    private static GameObject BuildGui()
    {
        GameObject root = UiPrefab.Root("gui");
        GuiBar capsules = Bar(root, "gunBar");
        GuiBar clones = Bar(root, "clonesBar");
        UiPrefab.Menu<Gui>(root, "_gunBar", capsules.gameObject, "_clonesBar", clones.gameObject, "_capsules", capsules, "_clones", clones,
            "_text", UiPrefab.Text("text", root, 0, -7));
        return root;
    }

    private static GuiBar Bar(GameObject root, string name)
    {
        GameObject go = Prefab.Go(name, root);
        UiPrefab.Sprite(name + "Icon", go, -1, 0);
        return Prefab.Add<GuiBar>(go, "_currentTxt", UiPrefab.Text("current", go), "_totalTxt", UiPrefab.Text("total", go, 1, 0));
    }

    /// <summary>
    /// A screenshot between previous and next, the button back to the main menu under it, and
    /// the link buttons along the bottom.
    /// </summary>
    [Resource("prefabs/ui/gameOverMenu")]
    private static GameObject BuildGameOverMenu()
    {
        GameObject root = UiPrefab.Root("gameOverMenu");
        AudioSource music = root.AddComponent<AudioSource>();
        music.clip = new AudioClip("gameOverMusic", 120f);
        music.loop = true;
        tk2dSprite scr = UiPrefab.Sprite("scr", root, 0, 2);
        scr.SetSprite("scr1");
        GardeVo.Button menu = UiPrefab.Button("returnToMenu", root, 0, -4.5f);
        UiPrefab.Menu<GameOverMenu>(root, "_scr", scr, "_menu", menu, "_as", music,
            "_prev", UiPrefab.Simple("prev", root, -8, 2), "_next", UiPrefab.Simple("next", root, 8, 2),
            "_liked", UiPrefab.Simple("liked", root, 0, -6), "_igg", UiPrefab.Simple("igg", root, -13, -7.5f),
            "_twitter", UiPrefab.Simple("twitter", root, 11, -7.5f), "_gardevo", UiPrefab.Simple("site", root, 13.5f, -7.5f));
        return root;
    }

    [Resource("prefabs/ui/rewindMenu")]
    private static GameObject BuildRewindMenu()
    {
        GameObject root = UiPrefab.Root("rewindMenu");
        UiPrefab.Menu<RewindMenu>(root, "_screens", UiPrefab.Sprite("screens", root, 0, 0, false), "_button", UiPrefab.Sprite("button", root, 0, 0));
        return root;
    }

    /// <summary>
    /// Its continue and menu buttons are those of its main block, so that Continue closes it.
    /// The option blocks all sit in the middle, since the camera does not move here.
    /// </summary>
    [Resource("prefabs/ui/pauseMenuPC")]
    private static GameObject BuildPauseMenu()
    {
        GameObject root = UiPrefab.Root("pauseMenuPC");
        GameObject go = Prefab.Go("pauseBlock", root);
        List<GardeVo.Button> b = UiPrefab.Column(go, UiPrefab.ROW, "continue", "options", "returnToMenu");
        MenuBlock main = UiPrefab.Block<PauseMenuBlock>(go, null, b, "_continue", b[0], "_options", b[1], "_menu", b[2]);
        MenuBlock[] options = UiPrefab.OptionBlocks(root, main, 0);
        UiPrefab.Menu<PauseMenu>(root, "_mainBlock", main, "_optionsBlock", options[0], "_gamepadBlock", options[1], "_keyboardBlock", options[2],
            "_visualsBlock", options[3], "_continue", b[0], "_menu", b[2], "_igg", UiPrefab.Simple("igg", root, -13, -7.5f));
        return root;
    }

    /// <summary>
    /// Only the fade: KeyboardBlock moves it to the camera's height when it opens.
    /// </summary>
    [Resource("prefabs/ui/typeKeyMenu")]
    private static GameObject BuildTypeKeyMenu()
    {
        GameObject root = UiPrefab.Root("typeKeyMenu");
        UiPrefab.Menu<TypeKeyMenu>(root);
        return root;
    }

    /// <summary>
    /// The picked collectable over the progress line, the close button (mobile) or text (PC), and
    /// the joystick glyphs for close and show all.
    /// </summary>
    [Resource("prefabs/ui/collectableMenu")]
    private static GameObject BuildCollectableMenu()
    {
        GameObject root = UiPrefab.Root("collectableMenu");
        tk2dTextMesh closeText = UiPrefab.Text("close", root, 0, -6.5f);
        closeText.gameObject.AddComponent<Inscription>();
        UiPrefab.Menu<CollectableMenu>(root, "_collectable", UiPrefab.Sprite("collectable", root, 0, 1), "_progress", UiPrefab.Text("progress", root, 0, -3),
            "_close", UiPrefab.Button("close", root, 0, -5), "_closeText", closeText.gameObject,
            "_closeIcon", UiPrefab.Sprite("closeIcon", root, -2, -6.5f), "_showAllIcon", UiPrefab.Sprite("showAllIcon", root, 4, -6.5f));
        return root;
    }

    /// <summary>
    /// One icon per collectable id of the save file, in a row over the progress line.
    /// </summary>
    [Resource("prefabs/ui/allCollectablesMenu")]
    private static GameObject BuildAllCollectablesMenu()
    {
        GameObject root = UiPrefab.Root("allCollectablesMenu");
        string[] ids = { "stanley_cup", "radio", "medkit", "crowbar", "inside" };
        List<CollectableIcon> icons = new List<CollectableIcon>();
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject go = Prefab.Go(ids[i], root, i * 4 - 8, 1);
            icons.Add(Prefab.Add<CollectableIcon>(go, "_bg", UiPrefab.Sprite("bg", go, 0, 0), "_icon", UiPrefab.Sprite("icon", go, 0, 0), "_id", ids[i]));
        }
        UiPrefab.Menu<AllCollectablesMenu>(root, "_progress", UiPrefab.Text("progress", root, 0, -3), "_icons", icons);
        return root;
    }

    [Resource("prefabs/ui/creditsMenu")]
    private static GameObject BuildCreditsMenu()
    {
        GameObject root = UiPrefab.Root("creditsMenu");
        UiPrefab.Sprite("credits", root, 0, 0);
        UiPrefab.Menu<CreditsMenu>(root);
        return root;
    }

    /// <summary>
    /// The question over yes and no; the menu steps its own button list.
    /// </summary>
    [Resource("prefabs/ui/resetDataMenu")]
    private static GameObject BuildResetDataMenu()
    {
        GameObject root = UiPrefab.Root("resetDataMenu");
        UiPrefab.Text("resetDataQuestion", root, 0, 1.5f).gameObject.AddComponent<Inscription>();
        List<GardeVo.Button> b = UiPrefab.Column(root, 0, "yes", "no");
        UiPrefab.Menu<ResetDataMenu>(root, "_buttonList", Prefab.Add<ButtonList>(root, "_list", b), "_yes", b[0], "_no", b[1]);
        return root;
    }
}
