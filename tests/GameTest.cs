using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots the start's scenes with a save folder of the test's own, and gives the input a player
/// would: keys held for some frames.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(folder);
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.exceptions);
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    protected string SavePath => Path.Combine(folder, "saves.sav");

    /// <summary>
    /// Boots and runs frames until the main menu has opened.
    /// </summary>
    protected void Boot()
    {
        Scenes.Boot(folder);
        Scenes.Frames(80);
    }

    /// <summary>
    /// A player who has seen the intro and completed no level chooses level n (1 to 4) in the
    /// main menu; the character has landed when this returns.
    /// </summary>
    protected void PlayLevel(int n)
    {
        File.WriteAllText(SavePath, "{\"sawSpeech\": true, \"lastCompletedLevelNum\": 0}");
        Boot();
        ChooseLevel(n);
    }

    /// <summary>
    /// Level n past the four of the levels menu: level 4 is chosen, and each exit door's
    /// LevelManager.Next leads on until level n has loaded and its character has landed. place,
    /// if given, adds to the levels' assets before level 5 loads.
    /// </summary>
    protected void PlayPlacedLevel(int n, Action place = null)
    {
        PlayLevel(4);
        place?.Invoke();
        for (int i = 4; i < n; i++)
        {
            LevelManager.instance.Next();
            Frames(150);
        }
    }

    /// <summary>
    /// From the main block with start highlighted.
    /// </summary>
    protected static void ChooseLevel(int n)
    {
        Press(KeyCode.Return);
        for (int i = 1; i < n; i++) Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Frames(90);
    }

    /// <summary>
    /// The pause menu's button that leaves the level for the main menu.
    /// </summary>
    protected static void QuitToMainMenu()
    {
        Press(KeyCode.Escape);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
    }

    /// <summary>
    /// Adds an object to the OBJECTS of a placeholder level before it is loaded, as a level
    /// designer would: named name, at (x, 0.5), with a trigger box.
    /// </summary>
    protected static T AddToLevel<T>(int level, string name, float x) where T : Entity
    {
        foreach (Transform child in LevelAsset(level).transform)
        {
            if (child.name == "OBJECTS") return Engine.BuildAsset(() => Prefab.Box(Prefab.Go(name, child.gameObject, x, 0.5f), 1, 1).gameObject.AddComponent<T>());
        }
        return null;
    }

    /// <summary>
    /// The placeholder level that LevelManager instantiates for index level.
    /// </summary>
    protected static GameObject LevelAsset(int level) => ((List<GameObject>)View.Field(LevelManager.instance, "_levels"))[level];

    protected static ICharacter Character => Gameplay.instance.player.character;

    protected static string State => View.State(Character);

    protected static void Frames(int count) => Scenes.Frames(count);

    protected static void Hold(KeyCode key, int frames)
    {
        Input.SetKey(key, true);
        Scenes.Frames(frames);
    }

    protected static void Release(KeyCode key, int frames = 2)
    {
        Input.SetKey(key, false);
        Scenes.Frames(frames);
    }

    protected static void Press(KeyCode key, int frames = 2)
    {
        Input.SetKey(key, true);
        Scenes.Frames(frames);
        Input.SetKey(key, false);
        Scenes.Frames(2);
    }

    /// <summary>
    /// Holds the arrow towards x until the focused character has passed it (or none is left), then
    /// lets go, and runs settle frames.
    /// </summary>
    protected static void WalkTo(float x, int settle = 20)
    {
        bool right = Character.position.x < x;
        KeyCode key = right ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Input.SetKey(key, true);
        for (int i = 0; i < 2000 && Gameplay.instance.characters.Count > 0 && (Character.position.x < x) == right; i++) Frames(1);
        Release(key, settle);
    }

    /// <summary>
    /// The first object of that name in the loaded level.
    /// </summary>
    protected static GameObject Find(string name) => Find(LevelManager.instance.level.transform, name);

    protected static GameObject Find(Transform t, string name)
    {
        if (t.name == name) return t.gameObject;
        foreach (Transform child in t)
        {
            GameObject found = Find(child, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// The entities of type T that the level spawned, or with spawned false those placed in it.
    /// </summary>
    protected static List<T> Live<T>(bool spawned = true) where T : Entity
    {
        List<T> found = new List<T>();
        foreach (Entity e in (List<Entity>)View.Field(Gameplay.instance, spawned ? "_liveGameobjects" : "_gameobjects"))
        {
            if (e is T t) found.Add(t);
        }
        return found;
    }

    protected static Menu Top => View.TopMenu();

    protected static string Block => View.CurrentBlock(Top).name;

    protected static string Highlighted => View.Label(View.Highlighted(View.CurrentBlock(Top)));
}
