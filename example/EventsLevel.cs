/*
 * Builds the eighth level as an asset tree. It starts from the placeholder level that Level makes
 * and adds a background part, the first room's scripted objects and six rooms stacked 40 units
 * apart above it. Local helpers create child objects under the level's TERRAIN, OBJECTS, DOORS and
 * AREAS parts and give them boxes, sprites or animators. The behaviours get their settings through
 * Prefab.Set and Prefab.Add as pairs of field name and value. Each room is linked both ways to a
 * door in the first room, so the door that MainDoor makes must exist before Room is called with
 * it. Several objects are found again by name with Part after they are made, so those lookups
 * depend on the order of creation.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The prisoner and the foresters: the characters walk through them and die by their touch.
    /// </summary>
    public const int ENEMIES_LAYER = 12;

    /// <summary>
    /// Level 8: the enemies and scripted events. The first room holds the tutorial, the hint, the
    /// inscription, the sound, the shadow that leaves through the exit door and the ambience; its
    /// doors at x -13, -16 and -19 (left of the start) and 4, 7 and 10 lead to six rooms, one above
    /// the other, each 40 wide with its door back at x -17: the earthquakes, the prisoner, the
    /// foresters, the train, the rewind and the zombie helmet.
    /// </summary>
    private static GameObject EventsLevel()
    {
        // Level(7) yields the placeholder named level8, which matches this builder's place as the
        // eighth entry in the level list: four placeholders, then MovesLevel, MoversLevel,
        // HazardsLevel and EventsLevel. Its parts are fetched by name, and Part returns null if
        // one is renamed.
        GameObject level = Level(7);
        GameObject terrain = Part(level, "TERRAIN");
        GameObject objects = Part(level, "OBJECTS");
        GameObject doors = Part(level, "DOORS");
        GameObject areas = Part(level, "AREAS");
        GameObject back = Prefab.Go("BACKGROUND", level);

        // Creates a named object with a sprite of the same name; active false leaves the object
        // inactive, as for the hint's parts.
        GameObject Sprite(string name, GameObject parent, float x, float y, bool active = true)
        {
            GameObject go = Prefab.Go(name, parent, x, y, active);
            EffectPrefab.Sprite(go, name);
            return go;
        }
        tk2dTextMesh Text(string name, GameObject parent, float x, float y, bool active = true)
        {
            return Prefab.Go(name, parent, x, y, active).AddComponent<tk2dTextMesh>();
        }
        // A trigger under OBJECTS with a box of the given size and a behaviour of type T. The
        // default 1 by 2 box placed at y 1, above a floor top at 0, spans 0 to 2 and so stands on
        // the floor.
        T Trigger<T>(string name, float x, float y, float width = 1, float height = 2) where T : Entity
        {
            GameObject go = Prefab.Go(name, objects, x, y);
            Prefab.Box(go, width, height);
            return go.AddComponent<T>();
        }
        tk2dSpriteAnimator Animator(GameObject go, params string[] clips)
        {
            EffectPrefab.Sprite(go, go.name);
            List<tk2dSpriteAnimationClip> list = new List<tk2dSpriteAnimationClip>();
            // A trailing ! is stripped and sets the clip constructor's last flag to false:
            // "landing!" gives a clip named landing with false, while "run" gives true. Every clip
            // gets 4 and 10.
            foreach (string clip in clips) list.Add(new tk2dSpriteAnimationClip(clip.TrimEnd('!'), 4, 10, !clip.EndsWith("!")));
            return Prefab.Add<tk2dSpriteAnimator>(go, "clips", list);
        }
        // Two particle systems, on children named smoke and pieces, are handed to EarthquakeDust
        // as _dust and _pieces.
        EarthquakeDust Dust(float x, float y)
        {
            GameObject go = Prefab.Go("dust", objects, x, y);
            return Prefab.Add<EarthquakeDust>(go, "_dust", Prefab.Go("smoke", go).AddComponent<ParticleSystem>(),
                "_pieces", Prefab.Go("pieces", go).AddComponent<ParticleSystem>());
        }
        // A 1.5 by 2 door in the first room at height 1; Room later links it to its room's door.
        Door MainDoor(string name, float x)
        {
            return Prefab.Box(Prefab.Go(name, doors, x, 1), 1.5f, 2).gameObject.AddComponent<Door>();
        }
        // A room: floor, walls, an area and the door back to its door in the first room.
        void Room(string name, float y, Door door, float pitFrom = 0, float pitTo = 0, float pitDepth = 0)
        {
            if (pitTo > pitFrom)
            {
                // For the quakes room (y 40, pit from 6 to 10, depth 2), FloorLeft is centred at x
                // -7 and is 26 wide, spanning -20 to 6. FloorRight is centred at 15 and is 10
                // wide, spanning 10 to 20. Both are 3 thick with their top at y 40.
                Solid(terrain, name + "FloorLeft", (pitFrom - 20) / 2, y - 1.5f, pitFrom + 20, 3);
                Solid(terrain, name + "FloorRight", (pitTo + 20) / 2, y - 1.5f, 20 - pitTo, 3);
                // The pit bottom is centred at x 8 and is 4 wide, lying at y 37.5, so its top is
                // at 38, which is pitDepth below the floor top.
                Solid(terrain, name + "PitBottom", (pitFrom + pitTo) / 2, y - pitDepth - 0.5f, pitTo - pitFrom, 1);
            }
            else
            {
                // Without a pit, one slab spans x -20 to 20 with its top at y.
                Solid(terrain, name + "Floor", 0, y - 0.5f, 40, 1);
            }
            // The walls sit just outside x ±20 and span y-1 to y+19, as the area does, so rooms 40
            // apart never overlap.
            Solid(terrain, name + "WallLeft", -20.5f, y + 9, 1, 20);
            Solid(terrain, name + "WallRight", 20.5f, y + 9, 1, 20);
            Prefab.Box(Prefab.Go(name, areas, 0, y + 9), 40, 20).gameObject.AddComponent<Area>();
            // The room's door at x -17 points back to the first room's door. The next two lines
            // give it a box and point the first room's door at it, which completes the two-way
            // link.
            Door own = Prefab.Add<Door>(Prefab.Go(name + "Door", doors, -17, y + 1), "_door", door);
            Prefab.Box(own.gameObject, 1.5f, 2);
            Prefab.Set(door, "_door", own);
        }

        // First room: what plays on entering, and what runs by itself.
        Door exit = Part(doors, "exit").GetComponent<Door>();
        Prefab.Set(exit, "_door1", Sprite("exitDoor", exit.gameObject, 0, 0));
        // _x 15 equals the exit door's x in Level, and the same exit is passed as _door.
        Prefab.Add<CharacterShadow>(Animator(Prefab.Go("shadow", objects, 3, 0), "idle_armed", "walk_armed").gameObject, "_x", 15f, "_duration", 3f, "_door", exit);
        // Part finds the shadow made on the line above. Run before it, Part would return null and
        // the GetComponent call would throw.
        Prefab.Set(Trigger<CharacterShadowTrigger>("shadowTrigger", -8, 1), "_character", Part(objects, "shadow").GetComponent<CharacterShadow>());
        Trigger<Tutorial>("Jump", -6, 1);
        // The hint's circle, button and text start inactive, 2 and 3 units above the trigger.
        GameObject hint = Trigger<Hint>("hint", -3, 1).gameObject;
        Prefab.Set(hint.GetComponent<Hint>(), "_delay", 1f);
        Prefab.Set(hint.GetComponent<Hint>(), "_circle", Sprite("hintCircle", hint, 0, 2, false));
        Prefab.Set(hint.GetComponent<Hint>(), "_button", Text("hintButton", hint, 0, 2, false));
        Prefab.Set(hint.GetComponent<Hint>(), "_text", Text("hintClone", hint, 0, 3, false));
        Prefab.Go("welcome", objects, -10, 5).AddComponent<tk2dTextMesh>().gameObject.AddComponent<Inscription>();
        Prefab.Set(Trigger<Sound>("sound", 0, 1), "_audioClip", new AudioClip("drip", 4f));
        GameObject siren = Prefab.Go("siren", objects, -16, 6);
        Prefab.Add<Siren>(siren, "_lampBottom", Sprite("lampBottom", siren, 0, 0).GetComponent<tk2dSprite>(),
            "_lampRound", Sprite("lampRound", siren, 0, 0.5f).GetComponent<tk2dSprite>(),
            "_lampSide", Sprite("lampSide", siren, 0.5f, 0.5f).GetComponent<tk2dSprite>(), "_lamp", Animator(Prefab.Go("lamp", siren), "lamp"));
        GameObject baloon = Sprite("baloon", objects, 8, 6);
        Prefab.Add<Baloon>(baloon, "_steam", Prefab.Go("steam", baloon, 0, 1).AddComponent<ParticleSystem>().gameObject);
        Prefab.Add<Background>(Sprite("mountains", back, 0, 8), "_speed", 0.5f, "_xMax", 10f);
        Prefab.Add<Foreground>(Sprite("grass", back, 0, -1));

        // The earthquakes: one after the other towards the bridge over the pit.
        Room("quakes", 40, MainDoor("toQuakes", -13), 6, 10, 2);
        Prefab.Set(Trigger<EarthquakeLocal>("earthquakeLocal", -12, 41), "_magnitude", 1f);
        // Part finds the trigger again as the first child of OBJECTS named earthquakeLocal; its
        // dust sits five units higher, at y 46.
        Prefab.Set(Part(objects, "earthquakeLocal").GetComponent<EarthquakeLocal>(), "_dust", new List<EarthquakeDust> { Dust(-12, 46) });
        // The 1 by 1 trigger at y 40.5 covers y 40 to 41, right on the floor top. Its first stone
        // hangs 8 above it, and the other two hang at 9 and 10, one unit to each side.
        StonesFall stonesFall = Trigger<StonesFall>("stonesFall", -6, 40.5f, 1, 1);
        Prefab.Set(stonesFall, "_stone", Sprite("stone", stonesFall.gameObject, 0, 8));
        Prefab.Set(stonesFall, "_stones", new List<GameObject> { Sprite("stone", stonesFall.gameObject, -1, 9), Sprite("stone", stonesFall.gameObject, 1, 10) });
        Prefab.Set(stonesFall, "_dust", new List<EarthquakeDust> { Dust(-6, 47) });
        EarthquakeHuge huge = Trigger<EarthquakeHuge>("earthquakeHuge", 0, 41);
        List<GameObject> stones = new List<GameObject>();
        // Three rocks at local x -1, 0 and 1, twelve units above the trigger.
        for (int i = 0; i < 3; i++) stones.Add(Sprite("rock", huge.gameObject, i - 1, 12));
        Prefab.Set(huge, "_stones", stones);
        Prefab.Set(huge, "_stonesBG", new List<GameObject>());
        // The bridge trigger at x 8 is 2 wide and spans 7 to 9, over the middle of the pit from 6
        // to 10.
        BrokenBridge bridge = Trigger<BrokenBridge>("brokenBridge", 8, 40.5f, 2, 1);
        GameObject planks = Prefab.Go("stones", bridge.gameObject, 0, -0.75f);
        // Four planks at local x -1.5 to 1.5 land at x 6.5, 7.5, 8.5 and 9.5, one for each unit of
        // the 4-wide pit.
        for (int i = 0; i < 4; i++) Sprite("plank", planks, i - 1.5f, 0);
        // The solid bridge, 4 wide and 0.5 thick at y 39.75, has its top at 40, level with the
        // floors beside the pit. Part finds it below as the bridge's child named bridge.
        Solid(bridge.gameObject, "bridge", 0, -0.75f, 4, 0.5f);
        Prefab.Set(bridge, "_stonesParent", planks);
        Prefab.Set(bridge, "_terrain", Part(bridge.gameObject, "bridge"));

        // The prisoner: it walks on the step at the far end (turning at the wall and at the step's
        // edge) and sees whoever stands on the floor below.
        Room("prisoner", 80, MainDoor("toPrisoner", -16));
        // The step spans x 10 to 20, up to the right wall, with its top at y 80.6.
        Solid(terrain, "prisonerStep", 15, 80.3f, 10, 0.6f);
        // At y 81.1 the prisoner's 1-high box has its bottom at 80.6, on top of the step.
        GameObject prisoner = Prefab.Go("prisoner", objects, 15, 81.1f);
        // Boot turns off collisions between CHARACTER_LAYER and this layer, so characters pass
        // through the prisoner.
        prisoner.layer = ENEMIES_LAYER;
        Animator(prisoner, "walk", "idle", "run");
        Prefab.Add<Rigidbody2D>(prisoner, "mass", 20f, "freezeRotation", true);
        Prefab.Box(prisoner, 0.6f, 1, false);
        prisoner.AddComponent<Prisoner>();

        // The foresters: one behind the door kills on touch, the Caller sends the cart with the
        // saw to the other, and its Speaker says why.
        Room("foresters", 120, MainDoor("toForesters", -19));
        // Builds a forester on the room's floor: a kinematic body on ENEMIES_LAYER, plus a box and
        // a thin ground sensor child, both handed to Forester.
        GameObject Forester(string name, float x)
        {
            GameObject go = Prefab.Go(name, objects, x, 120.5f);
            go.layer = ENEMIES_LAYER;
            Animator(go, "fall", "run", "jump", "landing!", "bent", "crouch");
            Prefab.Add<Rigidbody2D>(go, "isKinematic", true, "freezeRotation", true);
            BoxCollider2D shape = Prefab.Box(go, 0.6f, 1.1f, false);
            // At y 120.5 with offset 0.05, the box is centred at 120.55 and spans 120.0 to 121.1,
            // with its bottom on the floor top. The sensor at 120.0 straddles that top by 0.05
            // each way.
            shape.offset = new Vector2(0, 0.05f);
            GameObject sensor = Prefab.Go("groundSensor", go, 0, -0.5f);
            Prefab.Box(sensor, 0.5f, 0.1f);
            Prefab.Add<Forester>(go, "_bodyShape", shape, "_groundSensor", sensor.AddComponent<GGroundSensor>());
            return go;
        }
        // At x -19.3 the 0.6-wide body spans -19.6 to -19.0, between the left wall's inner face at
        // -20 and the room's door at -17.
        Forester("foresterByTheDoor", -19.3f);
        Forester("forester", 6);
        GameObject cart = Sprite("cart", objects, -6, 120.25f);
        Prefab.Add<Rigidbody2D>(cart, "isKinematic", true, "gravityScale", 0f);
        Cart cartMover = Prefab.Add<Cart>(cart, "_speed", 3f);
        GameObject saw = Sprite("saw", cart, 0, 0.5f);
        Prefab.Box(saw, 1, 1);
        Prefab.Add<CircularSaw>(saw, "_sawSprite", saw.GetComponent<tk2dSprite>());
        // Speaker0 is a plain object, not a trigger; the caller reaches it through _speaker.
        Speaker sawSpeaker = Prefab.Go("Speaker0", objects, -13, 125).AddComponent<Speaker>();
        Prefab.Set(sawSpeaker, "_audioClips", new List<AudioClip> { new AudioClip("sawLine", 2f) });
        Caller caller = Trigger<Caller>("caller", -13, 121);
        Animator(caller.gameObject, "callerOn", "callerOff");
        Prefab.Set(caller, "_objToMove", cartMover);
        // The target has the cart's own y of 120.25, so only x differs: from -6 to 8, past the
        // second forester at 6.
        Prefab.Set(caller, "_point", new Vector3(8, 120.25f, 0));
        // These names must match the callerOn and callerOff clips given to the caller's animator
        // three lines up.
        Prefab.Set(caller, "_stateOn", "callerOn");
        Prefab.Set(caller, "_stateOff", "callerOff");
        Prefab.Set(caller, "_speaker", sawSpeaker);

        // The train: its Speaker plays on entering (its last line has no clip and shows for 3 s),
        // and the crash follows the last line.
        Room("train", 160, MainDoor("toTrain", 4));
        // A 1 by 3 trigger at y 161 covers y 159.5 to 162.5, across the floor top at 160.
        Speaker trainSpeaker = Trigger<Speaker>("Speaker1", -10, 161, 1, 3);
        Prefab.Set(trainSpeaker, "_audioClips", new List<AudioClip> { new AudioClip("train1", 1.5f) });
        Prefab.Set(trainSpeaker, "_interval", 0.5f);
        Prefab.Add<TrainTransition>(Prefab.Go("trainTransition", objects, -10, 165), "_speaker", trainSpeaker);
        GameObject trainFg = Prefab.Go("trainForeground", back, 0, 159);
        // Each scrolling part holds two sprites one unit apart; the foreground's _speed of -8 is
        // four times the fields' -2.
        Prefab.Add<TrainForeground>(trainFg, "_speed", -8f, "_b1", Sprite("trainFG1", trainFg, 0, 0).GetComponent<tk2dSprite>(),
            "_b2", Sprite("trainFG2", trainFg, 1, 0).GetComponent<tk2dSprite>());
        GameObject scroll = Prefab.Go("trainBackground", back, 0, 170);
        Prefab.Add<BackgroundScroll>(scroll, "_speed", -2f, "_b1", Sprite("fields", scroll, 0, 0).GetComponent<tk2dSprite>(),
            "_b2", Sprite("fields", scroll, 1, 0).GetComponent<tk2dSprite>());

        // The rewind and the zombie helmet.
        Room("rewind", 200, MainDoor("toRewind", 7));
        Trigger<LevelRewind>("levelRewind", -10, 201);
        Room("helmet", 240, MainDoor("toHelmet", 10));
        // The 1 by 2 box at y 240.8, raised by 0.2, is centred at 241 and spans 240 to 242,
        // resting on the floor top.
        ZombieHelmet helmet = Trigger<ZombieHelmet>("zombieHelmet", -10, 240.8f, 1, 2);
        helmet.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.2f);
        // Trigger adds no sprite, so the helmet's own sprite is added here.
        EffectPrefab.Sprite(helmet.gameObject, "zombieHelmet");
        Prefab.Set(helmet, "_laser", Sprite("laser", helmet.gameObject, 0, 0.5f));
        Prefab.Set(helmet, "_redLight", Sprite("redLight", helmet.gameObject, 0, 1).GetComponent<tk2dSprite>());
        Prefab.Set(helmet, "_whiteLight", Sprite("whiteLight", helmet.gameObject, 0, 1).GetComponent<tk2dSprite>());
        GameObject ray = Sprite("ray", helmet.gameObject, 0, 0);
        // The ray starts with x scale 0, so it has no width until something scales it.
        ray.transform.localScale = new Vector3(0, 1, 1);
        Prefab.Set(helmet, "_ray", ray);
        // First straight up to y 243 above the helmet, then across to x 6; the list of times holds
        // one value for each waypoint, 2 and 3.
        Prefab.Set(helmet, "_wayPoints", new List<Transform> { Prefab.Go("helmetUp", objects, -10, 243).transform, Prefab.Go("helmetAcross", objects, 6, 243).transform });
        Prefab.Set(helmet, "_movementTime", new List<float> { 2f, 3f });
        return level;
    }
}
