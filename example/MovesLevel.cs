using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Level 5: the character's moves, in two rooms of one area. The left room (x -24 to 8, the
    /// camera fixed on it) holds, from the left wall, a wind pocket blowing left, a crate, the start
    /// marker (the character lies there) and a press that is up only while one character is in the
    /// level. The right room (x 8 to 48, the camera following) holds a ground that shakes the
    /// camera, a checkpoint, a deadly pit, the exit door and a tunnel that makes the character bend,
    /// then crouch at its far end by the right wall.
    /// </summary>
    private static GameObject MovesLevel()
    {
        GameObject level = Prefab.Go("level5");

        GameObject terrain = Prefab.Go("TERRAIN", level);
        Solid(terrain, "floor", 0.5f, -5, 31, 10);
        Solid(terrain, "floorRight", 24.1f, -5, 13.8f, 10);
        Solid(terrain, "pitBottom", 16.6f, -9.5f, 1.2f, 1);
        Solid(terrain, "wallLeft", -14.5f, 9, 1, 20);
        Solid(terrain, "wallRight", 30.5f, 9, 1, 20);
        Solid(terrain, "tunnelRoof", 27, 1.75f, 6, 1);
        // The low part's underside is a hair under 0.805: a crouching body (0.8 high, resting 0.005
        // above the floor) passes under it, and the rays from the feet meet it within BENT_HEIGHT.
        Solid(terrain, "tunnelLow", 28.75f, 1.027475f, 2.5f, 0.44505f);

        GameObject objects = Prefab.Go("OBJECTS", level);
        GameObject start = Prefab.Go("start", objects, 0, 1);
        start.tag = "start";
        CharacterStart marker = start.AddComponent<CharacterStart>();
        marker.behaviorID = 1;
        marker.state = CharacterStart.CharacterState.lay;
        marker.gunType = GunProps.GunType.generic;
        marker.ammo = marker.maxAmmo = 10;
        marker.capsules = marker.maxCapsules = 3;
        marker.maxClones = 4;
        marker.cameraMode = CharacterStart.CameraMode.general;

        Prefab.Box(Prefab.Go("wind", objects, -13.25f, 2), 1.5f, 4).gameObject.AddComponent<WindArea>();

        GameObject crate = Prefab.Go("crate", objects, -4.6f, 0.6f);
        crate.layer = OBJECTS_LAYER;
        crate.tag = "walkable";
        EffectPrefab.Sprite(crate, "crate_1");
        Prefab.Box(crate, 1.2f, 1.2f, false);
        crate.AddComponent<Crate>();

        GameObject press = Prefab.Go("press", objects, 4, 0.5f);
        press.layer = OBJECTS_LAYER;
        Prefab.Box(press, 2.2f, 1, false);
        Prefab.Add<Rigidbody2D>(press, "isKinematic", true);
        Prefab.Add<Press>(press, "_offset", 1.6f, "_clonesLimit", 1, "_as", press.AddComponent<AudioSource>(),
            "_text", Prefab.Go("count", press, 0, 0.8f).AddComponent<tk2dTextMesh>(), "_icon", EffectPrefab.Sprite(Prefab.Go("icon", press, 0, 1.2f), "pressIconBlue"));

        Prefab.Add<EarthquakeLocal>(Prefab.Box(Prefab.Go("quake", objects, 10, 1.5f), 1, 3).gameObject, "_magnitude", 1f, "_dust", new List<EarthquakeDust>());
        Prefab.Box(Prefab.Go("checkpoint", objects, 15, 1), 1, 2).gameObject.AddComponent<Checkpoint>();
        // Deep enough that what a death flings in it stays in it, and deadly high enough above its
        // bottom that a body landing on that heap still dies.
        Prefab.Box(Prefab.Go("pit", objects, 16.6f, -7.75f), 1.2f, 2.5f).gameObject.AddComponent<Killable>();

        GameObject area = Prefab.Box(Prefab.Go("area", Prefab.Go("AREAS", level), 12, 9), 72, 20).gameObject;
        Prefab.Add<Area>(area, "_slices", new List<Vector2> { new Vector2(-24, 8), new Vector2(8, 48) });

        Prefab.Box(Prefab.Go("exit", Prefab.Go("DOORS", level), 20, 1), 1.5f, 2).gameObject.AddComponent<Door>();
        return level;
    }
}
