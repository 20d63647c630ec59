/*
 * Starts the engine and builds the game's two scenes: scene 0 holds only the preloader with its
 * menu camera, and scene 1 holds the cameras, the managers and the level list that LevelManager
 * receives. Boot must run first, because Engine.Reset clears every registered scene; it then
 * registers both builders and loads scene 0. The level list is four placeholder levels from Level
 * followed by the placed levels, each built through Engine.BuildAsset so it stays an asset that is
 * never awakened. Part and Solid are shared with the level builders in the rest of this class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part of the start: the scenes as Unity would load them from their files, and the
/// placeholder levels (a floor, walls, a start marker, an area and an exit door), then one level
/// for each group of level objects, which the exit door of the level before leads to.
/// </summary>
public static partial class Scenes
{
    public const int TERRAIN_LAYER = 8;
    public const int OBJECTS_LAYER = 9;
    public const int CHARACTER_LAYER = 10;
    /// <summary>
    /// Four placeholders come first, so the placed levels take list positions 4 to 7, and
    /// EventsLevel is the eighth.
    /// </summary>
    public const int LEVELS = 4;

    /// <summary>
    /// The level list keeps this order after the placeholders.
    /// </summary>
    private static readonly Func<GameObject>[] _placedLevels = { MovesLevel, MoversLevel, HazardsLevel, EventsLevel };

    /// <summary>
    /// Resets the engine, sets the screen and the save folder, builds scene 0 and registers the
    /// builder of scene 1, which Preloader asks for.
    /// </summary>
    public static void Boot(string saveFolder)
    {
        Engine.Reset();
        Screen.currentResolution = new Resolution { width = 1920, height = 1080 };
        Screen.SetResolution(1920, 1080, false);
        Application.persistentDataPath = saveFolder;
        // Characters pass through objects on ENEMIES_LAYER, and pieces touch neither characters
        // nor each other.
        Physics2D.IgnoreLayerCollision(CHARACTER_LAYER, EffectPrefab.PIECES_LAYER);
        Physics2D.IgnoreLayerCollision(EffectPrefab.PIECES_LAYER, EffectPrefab.PIECES_LAYER);
        Physics2D.IgnoreLayerCollision(CHARACTER_LAYER, ENEMIES_LAYER);
        Engine.RegisterScene(0, BuildPreloader);
        Engine.RegisterScene(1, BuildMain);
        Engine.LoadScene(0);
    }

    /// <summary>
    /// Runs count frames at the default step of 1/60 second; a count of zero or less runs none.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    private static void BuildPreloader()
    {
        GameObject go = new GameObject("preloader");
        tk2dCamera camera = go.AddComponent<tk2dCamera>();
        Prefab.Add<Preloader>(go, "_menuCamera", camera);
    }

    private static void BuildMain()
    {
        GameObject gameplayCamera = Prefab.Go("gameplayCamera");
        gameplayCamera.transform.position = new Vector3(0, 0, -10);
        Camera camera = gameplayCamera.AddComponent<Camera>();
        gameplayCamera.AddComponent<CameraScript>();
        gameplayCamera.AddComponent<tk2dCamera>();

        GameObject uiCameraGo = Prefab.Go("uiCamera");
        uiCameraGo.transform.position = new Vector3(0, 50, -30);
        Camera uiCamera = uiCameraGo.AddComponent<Camera>();

        Prefab.Go("textManager").AddComponent<TextManager>();

        GameObject cache = Prefab.Go("gameobjectCache");
        cache.AddComponent<GameobjectCache>();
        foreach (string name in new[] { "character", "character_visuals", "character_physical_body", "bullet" })
        {
            // Prefabs that Resources.Load doesn't find are skipped, so the cache may hold fewer
            // than four entries.
            GameObject prefab = Resources.Load("prefabs/" + name) as GameObject;
            if (prefab != null) Prefab.Add<Cache>(cache, "_amount", 3, "_prefab", prefab);
        }

        Prefab.Go("dataManager").AddComponent<DataManager>();
        Prefab.Go("controlsManager").AddComponent<ControlsManager>();

        GameObject sound = Prefab.Go("soundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        sound.AddComponent<AudioListener>();
        // Each public instance AudioClip field of SoundManager gets a new clip named after the
        // field; fields of other types are left alone.
        foreach (FieldInfo f in typeof(SoundManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip)) f.SetValue(soundManager, new AudioClip(f.Name, 1f));
        }

        GameObject ui = Prefab.Go("uiManager");
        Prefab.Add<UIManager>(ui,
            "_fadeBlack", Prefab.Go("fadeBlack", uiCameraGo, active: false).AddComponent<tk2dSprite>(),
            "_fadeWhite", Prefab.Go("fadeWhite", uiCameraGo, active: false).AddComponent<tk2dSprite>());

        GameObject gameplayGo = Prefab.Go("gameplay");
        Gameplay gameplay = gameplayGo.AddComponent<Gameplay>();
        List<GameObject> levels = new List<GameObject>();
        List<Color> colors = new List<Color>();
        for (int i = 0; i < LEVELS; i++)
        {
            // n is a new variable on each pass, so each lambda keeps its own index.
            int n = i;
            levels.Add(Engine.BuildAsset(() => Level(n)));
            // Placeholder i gets red 0.1 × i. A placed level's blue is 0.1 × the list count after
            // it is added, so MovesLevel gets 0.5 and EventsLevel gets 0.8.
            colors.Add(new Color(0.1f * i, 0.1f, 0.2f, 1));
        }
        foreach (Func<GameObject> build in _placedLevels)
        {
            levels.Add(Engine.BuildAsset(build));
            colors.Add(new Color(0.2f, 0.1f, 0.1f * levels.Count, 1));
        }
        Prefab.Add<LevelManager>(Prefab.Go("levelManager"), "_levels", levels, "_gameplay", gameplay, "_bgColors", colors);

        GameObject analytics = Prefab.Go("googleAnalytics");
        analytics.AddComponent<GoogleAnalyticsManager>().googleAnalytics = analytics.AddComponent<GoogleAnalyticsV3>();
        Prefab.Go("materialManager").AddComponent<MaterialManager>().characterLight = new Material { name = "characterLight" };
        Prefab.Go("invokeManager").AddComponent<InvokeManager>();

        Main main = Prefab.Add<Main>(Prefab.Go("main"), "_gameplayCamera", camera, "_uiCamera", uiCamera);
        // 1 << 8 is 256; the objects mask is 512, the character raycast mask is their sum of 768,
        // and the character mask is 1024.
        main.terrainsMask = 1 << TERRAIN_LAYER;
        main.objectsMask = 1 << OBJECTS_LAYER;
        main.characterRycastMask = (1 << TERRAIN_LAYER) | (1 << OBJECTS_LAYER);
        main.characterMask = 1 << CHARACTER_LAYER;
    }

    /// <summary>
    /// A placeholder level: a floor and two walls, the start marker with an armed gun and
    /// capsules, an area that the camera keeps to, and an exit door with no linked door.
    /// </summary>
    private static GameObject Level(int index)
    {
        // Index 0 gives level1.
        GameObject level = Prefab.Go("level" + (index + 1));

        GameObject terrain = Prefab.Go("TERRAIN", level);
        Solid(terrain, "floor", 0, -0.5f, 40, 1);
        Solid(terrain, "wallLeft", -20.5f, 9, 1, 20);
        Solid(terrain, "wallRight", 20.5f, 9, 1, 20);

        GameObject objects = Prefab.Go("OBJECTS", level);
        GameObject start = Prefab.Go("start", objects, -10, 1);
        start.tag = "start";
        CharacterStart marker = start.AddComponent<CharacterStart>();
        marker.behaviorID = 1;
        marker.gunType = GunProps.GunType.generic;
        marker.ammo = marker.maxAmmo = 10;
        marker.capsules = marker.maxCapsules = 3;
        marker.maxClones = 3;
        marker.cameraMode = CharacterStart.CameraMode.general;

        Prefab.Box(Prefab.Go("area", Prefab.Go("AREAS", level), 0, 9), 40, 20).gameObject.AddComponent<Area>();

        // The exit stands at x 15; nothing here links it to another door.
        Prefab.Box(Prefab.Go("exit", Prefab.Go("DOORS", level), 15, 1), 1.5f, 2).gameObject.AddComponent<Door>();
        return level;
    }

    /// <summary>
    /// The child of that name.
    /// </summary>
    private static GameObject Part(GameObject parent, string name)
    {
        // Only direct children are searched; the first with that name wins, and null comes back
        // when none matches.
        foreach (Transform child in parent.transform)
        {
            if (child.name == name) return child.gameObject;
        }
        return null;
    }

    private static void Solid(GameObject parent, string name, float x, float y, float width, float height)
    {
        // The box is centred on x and y, so the floor at y -0.5, 1 high, has its top at 0; the
        // walkable tag and the terrain layer mark it as ground.
        GameObject go = Prefab.Go(name, parent, x, y);
        go.tag = "walkable";
        go.layer = TERRAIN_LAYER;
        Prefab.Box(go, width, height, false);
    }
}
