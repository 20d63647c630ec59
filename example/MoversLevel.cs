using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Level 6: the doors and movers. The hall of the placeholder level holds a checkpoint and a
    /// shutter left of the start, and a row of doors right of it, each linked to the door of a
    /// room further right (rooms of 40 units, each with its own area): 1 the circle door and its
    /// generator, 2 the callers on their movers, 3 the levers and pipes, 4 the lifts and
    /// platforms, 5 the lasers that count down to a wall, 6 the wall trap, the cage, the moving
    /// and turning props and the train obstacles.
    /// </summary>
    private static GameObject MoversLevel()
    {
        GameObject level = Level(5);
        GameObject terrain = Part(level, "TERRAIN");
        GameObject objects = Part(level, "OBJECTS");
        GameObject doors = Part(level, "DOORS");
        GameObject areas = Part(level, "AREAS");

        Prefab.Box(Prefab.Go("checkpoint", objects, -16, 1), 1, 2).gameObject.AddComponent<Checkpoint>();
        GameObject rollete = Prefab.Go("rollete", objects, -13, 1);
        Prefab.Box(rollete, 1.5f, 2);
        Prefab.Add<Rollete>(rollete, "_sprite", Sprite(rollete, "shutter", 0, 0).gameObject);

        float[] rooms = { 50, 100, 150, 200, 250, 300 };
        float[][] gaps =
        {
            new float[0],
            new float[] { 85, 93, 0.5f, 95, 97, 1, 101, 103, 1, 107, 109, 1, 114, 116, 0 },
            new float[] { 139, 141, 1 },
            new float[] { 181, 183, 1, 199, 201, 3, 210, 212, 3 },
            new float[0],
            new float[] { 285.5f, 286.5f, 0, 291, 294, 1.5f },
        };
        for (int i = 0; i < rooms.Length; i++) Room(terrain, areas, rooms[i], gaps[i]);

        // The hall's doors and the rooms' doors they lead to, both ways.
        Link(LinkedDoor(doors, "door1", -6), LinkedDoor(doors, "door1b", 33));
        NewDoor newDoor1 = NewDoor(doors, "newDoor1", -3, false);
        NewDoor newDoor2 = NewDoor(doors, "newDoor2", 83, true);
        Prefab.Set(newDoor1, "_door", newDoor2);
        Prefab.Set(newDoor2, "_door", newDoor1);
        Link(LinkedDoor(doors, "door3", 0), LinkedDoor(doors, "door3b", 133));
        Link(LinkedDoor(doors, "door4", 3), LinkedDoor(doors, "door4b", 185));
        Link(LinkedDoor(doors, "door5", 6), LinkedDoor(doors, "door5b", 244));
        Link(LinkedDoor(doors, "door6", 9), LinkedDoor(doors, "door6b", 282));

        // 1: five shots on the generator ready the circle door, which leads to the next level.
        GameObject circle = Prefab.Go("circleDoor", doors, 40, 1);
        Prefab.Box(circle, 1.5f, 2);
        GameObject generator = Prefab.Go("generator", objects, 47, 0.75f);
        Prefab.Box(generator, 1, 1.5f);
        List<GameObject> lamps = new List<GameObject>();
        for (int i = 0; i < 5; i++) lamps.Add(Sprite(generator, "lamp", -0.4f + 0.2f * i, 1).gameObject);
        DoorGenerator doorGenerator = Prefab.Add<DoorGenerator>(generator, "_destructible", true, "_light", Sprite(generator, "generatorLight", 0, 0),
            "_lamps", lamps, "_as", generator.AddComponent<AudioSource>());
        Prefab.Set(doorGenerator, "_door", Prefab.Add<CircleDoor>(circle, "_door1", Sprite(circle, "circleDoor1", -0.4f, 0).gameObject,
            "_door2", Sprite(circle, "circleDoor2", 0.4f, 0).gameObject, "_light", Sprite(circle, "circleDoorLight", 0, 1.2f), "_generator", doorGenerator));

        // 2: a caller rides on each mover and sends it to its point.
        GameObject elevator = Cab<Elevator>(objects, "elevator", 108);
        Prefab.Set(elevator.GetComponent<Elevator>(), "_door1", Sprite(elevator, "elevatorDoor", -0.9f, 1).gameObject);
        Prefab.Set(elevator.GetComponent<Elevator>(), "_door2", Sprite(elevator, "elevatorDoor", 0.9f, 1).gameObject);
        Caller(elevator, 4);
        Solid(terrain, "elevatorLedge", 110.5f, 3.75f, 3, 0.5f);
        Caller(Cab<Cart>(objects, "cart", 86), 92);
        GameObject train = Cab<TrainPlatform>(objects, "trainPlatform", 96);
        Prefab.Set(train.GetComponent<TrainPlatform>(), "_as", train.AddComponent<AudioSource>());
        Caller(train, 3);
        Caller(Cab<PrisonPlatformOverloaded>(objects, "prisonPlatform", 102, "_crates", new List<CrateBase>()), 3);
        Solid(terrain, "trainLedge", 97.75f, 2.75f, 1.5f, 0.5f);
        Solid(terrain, "prisonLedge", 103.75f, 2.75f, 1.5f, 0.5f);
        // Its break points lie 345 to 400 below its parent, so its container stands that high.
        GameObject shaft = Prefab.Go("OBJECTS", Prefab.Go("elevatorShaft", Prefab.Go("CONTAINERS", level), 115, 344));
        GameObject broken = Cab<ElevatorBroken>(shaft, "elevatorBroken", 0);
        broken.transform.localPosition = new Vector3(0, -344, 0);
        ElevatorBroken brokenCab = broken.GetComponent<ElevatorBroken>();
        Prefab.Set(brokenCab, "_door1", Sprite(broken, "elevatorDoor", -0.9f, 1).gameObject);
        Prefab.Set(brokenCab, "_door2", Sprite(broken, "elevatorDoor", 0.9f, 1).gameObject);
        Prefab.Set(brokenCab, "_sparkles1", Prefab.Go("sparkles1", broken, -1, 0).AddComponent<ParticleSystem>());
        Prefab.Set(brokenCab, "_sparkles2", Prefab.Go("sparkles2", broken, 1, 0).AddComponent<ParticleSystem>());
        Prefab.Set(brokenCab, "_heat1", Sprite(broken, "heat", -1, 0));
        Prefab.Set(brokenCab, "_heat2", Sprite(broken, "heat", 1, 0));
        Prefab.Set(brokenCab, "_bg", Sprite(broken, "elevator", 0, 1));
        Caller(broken, 0);

        // 3: two levers move one train platform; the pipes lever lowers a platform that falls.
        GameObject leverPlatform = Cab<TrainPlatform>(objects, "leverPlatform", 140);
        Prefab.Set(leverPlatform.GetComponent<TrainPlatform>(), "_as", leverPlatform.AddComponent<AudioSource>());
        Solid(terrain, "leverLedge", 144, 3.75f, 6, 0.5f);
        PlatformController lever1 = Lever<PlatformController>(objects, "lever1", 137.5f, 1, "_platform", leverPlatform.GetComponent<TrainPlatform>(), "_y0", 0f, "_y1", 4f, "_direction", -1f);
        PlatformController lever2 = Lever<PlatformController>(objects, "lever2", 145, 5, "_platform", leverPlatform.GetComponent<TrainPlatform>(), "_y0", 0f, "_y1", 4f, "_direction", -1f);
        Prefab.Set(lever1, "_controller", lever2);
        Prefab.Set(lever2, "_controller", lever1);
        GameObject pipesPlatform = Kinematic(objects, "pipesPlatform", 158, 3, 3, 0.5f);
        EarthquakeLocal earthquake = Prefab.Add<EarthquakeLocal>(Prefab.Go("earthquake", objects, 158, 6), "_magnitude", 1f, "_dust", new List<EarthquakeDust>());
        PipesPlatform pipes = Prefab.Add<PipesPlatform>(pipesPlatform, "_moveTo", 2f, "_fallTo", 0.25f, "_as", pipesPlatform.AddComponent<AudioSource>(), "_eq", earthquake);
        Lever<PipesController>(objects, "pipesLever", 155, 1, "_platform", pipes, "_sparks", Prefab.Go("sparks", objects, 155, 2).AddComponent<ParticleSystem>());
        GameObject pipe = Kinematic(objects, "pipe", 152, 3.5f, 0.4f, 2);
        Sensor(pipe, 1, 2.5f, 0, -2.25f);
        pipe.AddComponent<Pipe>();

        // 4: lifts and platforms.
        Solid(terrain, "liftLedge", 180.25f, 3.75f, 1.5f, 0.5f);
        GameObject lift = Cab<LiftPlatform>(objects, "lift", 182, "_topBoundary", 4f, "_bottomBoundary", 0f);
        Prefab.Set(lift.GetComponent<LiftPlatform>(), "_light", Sprite(lift, "liftLight", 0, 0));
        Sensor(lift, 1.6f, 1, 0, 0.7f);
        Kinematic(objects, "horizontalPlatform", 189, 2.6f, 2, 0.3f).AddComponent<HorizontalPlatform>();
        Platform platform = Prefab.Add<Platform>(Kinematic(objects, "platform", 194, 2.6f, 2, 0.3f), "_navPoint", 5f, "_vertical", true);
        Prefab.Add<PlatformSensor>(Prefab.Box(Prefab.Go("platformSensor", objects, 192, 1), 1, 2).gameObject, "_platform", platform);
        GameObject gunPickup = Prefab.Go("gun", objects, 197, 1);
        Prefab.Box(gunPickup, 1, 1);
        Gun gun = Prefab.Add<Gun>(gunPickup, "_gun", Sprite(gunPickup, "gun", 0, 0).gameObject, "_bg", Sprite(gunPickup, "gunBg", 0, 0), "type", GunProps.GunType.generic,
            "_ammo", 10, "_maxAmmo", 10, "_capsules", 3, "_maxCapsules", 3, "_maxClones", 3);
        Prefab.Add<MovingFloor>(Kinematic(objects, "movingFloor", 200, 1.5f, 2, 3), "_navPointY", -1.5f, "_gun", gun);
        Prefab.Add<PlatformEngine>(Kinematic(objects, "platformEngine", 205, 0.5f, 1.5f, 1), "_destructible", true);
        GameObject laserLift = Cab<LaserElevator>(objects, "laserElevator", 211, "_moveTo", -2.5f);
        Sensor(laserLift, 1.6f, 1, 0, 0.7f);
        GameObject ray = Prefab.Go("ray", laserLift, 0, -1.5f);
        Prefab.Box(ray, 0.3f, 2);
        Prefab.Set(laserLift.GetComponent<LaserElevator>(), "_light", Sprite(laserLift, "laserElevatorLight", 0, 0));
        Prefab.Set(laserLift.GetComponent<LaserElevator>(), "_ray", Prefab.Add<LaserElevatorRay>(ray, "_ray", Sprite(ray, "pixLaser", 0, 0)));
        Prefab.Set(laserLift.GetComponent<LaserElevator>(), "_as", laserLift.AddComponent<AudioSource>());

        // 5: lasers on each side of the door, spent by clones, count down to a wall that rises.
        GameObject movingWall = Prefab.Go("movingWall", objects, 250, 2);
        movingWall.tag = "walkable";
        movingWall.layer = TERRAIN_LAYER;
        Prefab.Box(movingWall, 1, 4, false);
        Prefab.Add<MovingWall>(movingWall, "_v", true, "_navPoint", 6f);
        List<GameObject> lasers = new List<GameObject>();
        foreach (float x in new float[] { 244.95f, 243.05f })
        {
            GameObject box = Prefab.Go("circuitBox", objects, x, 4);
            CircuitBox circuit = Prefab.Add<CircuitBox>(box, "_light", Sprite(box, "circuitLight", 0, 0).gameObject, "_sparks", box.AddComponent<ParticleSystem>());
            GameObject laser = Prefab.Go("simpleLaser", objects, x, 1.5f);
            Prefab.Box(laser, 0.3f, 3);
            Prefab.Add<SimpleLaser>(laser, "_circuitBox", circuit);
            lasers.Add(laser);
        }
        GameObject timer = Prefab.Go("lostTimer", objects, 244, 4);
        Prefab.Add<LostTimer>(timer, "_lasers", lasers, "_wall", movingWall.GetComponent<MovingWall>(), "_txt", timer.AddComponent<tk2dTextMesh>());

        // 6: a wall pair that closes in front of a character and opens again; the cage whose floor
        // drops away, a prop that moves, a fan, and the train obstacles.
        GameObject top = Kinematic(objects, "wallTop", 286, 6, 1, 4);
        Sensor(top, 2.5f, 6, -1.75f, -5);
        GameObject bottom = Kinematic(objects, "wallBottom", 286, -2, 1, 4);
        Wall wallTop = Prefab.Add<Wall>(top, "_y", 5f);
        Wall wallBottom = Prefab.Add<Wall>(bottom, "_y", 1f, "_wall", wallTop);
        Prefab.Set(wallTop, "_wall", wallBottom);
        Prefab.Add<WallsTrapController>(Prefab.Go("wallsTrap", objects, 286, 9), "_walls", new List<Wall> { wallTop, wallBottom });
        GameObject cage = Prefab.Go("cage", objects, 292.5f, 1.5f);
        Sprite(cage, "cage", 0, 0);
        GameObject cageFloor = Prefab.Go("cageFloor", cage, 0, -1.75f);
        cageFloor.tag = "walkable";
        cageFloor.layer = TERRAIN_LAYER;
        Prefab.Box(cageFloor, 3, 0.5f, false);
        Prefab.Add<CageButton>(Prefab.Box(Prefab.Go("cageButton", objects, 292.5f, 1), 1, 2).gameObject, "_cage", Prefab.Add<Cage>(cage, "_floor", cageFloor));
        GameObject mover = Prefab.Go("moveTo", objects, 297, 4);
        Sprite(mover, "crate_1", 0, 0);
        Prefab.Add<MoveTo>(mover, "_pos", new Vector3(301, 4, 0));
        GameObject fan = Prefab.Go("fan", objects, 299, 6);
        Sprite(fan, "fan", 0, 0);
        fan.AddComponent<Rotate>();
        List<GameObject> obstacles = new List<GameObject>();
        for (int i = 0; i < 4; i++) obstacles.Add(Kinematic(objects, "obstacle" + i, 308 + 2 * i, 0.5f, 1, 1));
        Prefab.Add<TrainObstacleController>(Prefab.Box(Prefab.Go("obstacleLever", objects, 304, 1), 1, 2).gameObject, "_obstacles", obstacles);
        return level;
    }

    /// <summary>
    /// A room of 40 units round x, with its own area: a floor broken by gaps (from, to, depth;
    /// a pit with a floor unless its depth is 0) and a wall on each side.
    /// </summary>
    private static void Room(GameObject terrain, GameObject areas, float x, float[] gaps)
    {
        float from = x - 20;
        for (int i = 0; i <= gaps.Length; i += 3)
        {
            float to = i < gaps.Length ? gaps[i] : x + 20;
            Solid(terrain, "floor", (from + to) / 2, -0.5f, to - from, 1);
            if (i == gaps.Length) break;
            from = gaps[i + 1];
            if (gaps[i + 2] > 0) Solid(terrain, "pit", (gaps[i] + from) / 2, -gaps[i + 2] - 0.5f, from - gaps[i], 1);
        }
        Solid(terrain, "wall", x - 20.5f, 9, 1, 20);
        Solid(terrain, "wall", x + 20.5f, 9, 1, 20);
        Prefab.Box(Prefab.Go("area", areas, x, 9), 40, 20).gameObject.AddComponent<Area>();
    }

    private static Door LinkedDoor(GameObject doors, string name, float x)
    {
        GameObject go = Prefab.Go(name, doors, x, 1);
        Prefab.Box(go, 1.5f, 2);
        return Prefab.Add<Door>(go, "_door1", Sprite(go, "doorLeft", -0.4f, 0).gameObject, "_door2", Sprite(go, "doorRight", 0.4f, 0).gameObject);
    }

    private static void Link(Door a, Door b)
    {
        Prefab.Set(a, "_door", b);
        Prefab.Set(b, "_door", a);
    }

    private static NewDoor NewDoor(GameObject doors, string name, float x, bool checkpoint)
    {
        GameObject go = Prefab.Go(name, doors, x, 1);
        Prefab.Box(go, 1.5f, 2);
        return Prefab.Add<NewDoor>(go, "_door1", Sprite(go, "newDoorLeft", -0.4f, 0).gameObject, "_door2", Sprite(go, "newDoorRight", 0.4f, 0).gameObject,
            "_circle", Sprite(go, "newDoorCircle", 0, 1.2f).gameObject, "_light", Sprite(go, "newDoorLight", 0, 0), "_icon", Sprite(go, "newDoorIcon", 0, 1.2f),
            "_checkpoint", checkpoint);
    }

    /// <summary>
    /// A solid box moved by its own kinematic body, centred on (x, y).
    /// </summary>
    private static GameObject Kinematic(GameObject parent, string name, float x, float y, float width, float height)
    {
        GameObject go = Prefab.Go(name, parent, x, y);
        go.tag = "walkable";
        go.layer = TERRAIN_LAYER;
        Prefab.Add<Rigidbody2D>(go, "isKinematic", true);
        Prefab.Box(go, width, height, false);
        EffectPrefab.Sprite(go, name);
        return go;
    }

    /// <summary>
    /// A cab 2 wide whose floor top is its origin, filling a gap of the floor.
    /// </summary>
    private static GameObject Cab<T>(GameObject parent, string name, float x, params object[] fields) where T : Entity
    {
        GameObject go = Kinematic(parent, name, x, 0, 2, 0.5f);
        go.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.25f);
        Prefab.Add<T>(go, fields);
        return go;
    }

    /// <summary>
    /// The call button inside a cab, sending it to the point (x for a cart, y for the others).
    /// </summary>
    private static void Caller(GameObject cab, float point)
    {
        GameObject go = Prefab.Go("caller", cab, 0, 1);
        Prefab.Box(go, 1, 2);
        Prefab.Add<tk2dSpriteAnimator>(go, "clips", new List<tk2dSpriteAnimationClip>
        {
            new tk2dSpriteAnimationClip("callerOn", 2, 10, true), new tk2dSpriteAnimationClip("callerOff", 1, 10, true),
        });
        Vector3 to = cab.GetComponent<Cart>() != null ? new Vector3(point, 0, 0) : new Vector3(0, point, 0);
        Prefab.Add<Caller>(go, "_objToMove", cab.GetComponent<Entity>(), "_point", to, "_stateOn", "callerOn", "_stateOff", "callerOff");
    }

    private static T Lever<T>(GameObject parent, string name, float x, float y, params object[] fields) where T : Entity
    {
        GameObject go = Prefab.Go(name, parent, x, y);
        Prefab.Box(go, 1, 2);
        T lever = Prefab.Add<T>(go, fields);
        Prefab.Set(lever, "_lever", Sprite(go, "lever", 0, -0.1f).gameObject);
        return lever;
    }

    /// <summary>
    /// The trigger that tells a solid mover that a character came near, on the mover's own object
    /// (where the character's body sensor looks for it); the mover's solid box moves to a child,
    /// so that only the box is walkable. Out of the terrain layer, since the character's rays meet
    /// triggers too.
    /// </summary>
    private static void Sensor(GameObject go, float width, float height, float x, float y)
    {
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        GameObject solid = Prefab.Go("solid", go, box.offset.x, box.offset.y);
        solid.tag = "walkable";
        solid.layer = TERRAIN_LAYER;
        Prefab.Box(solid, box.size.x, box.size.y, false);
        go.tag = "Untagged";
        go.layer = 0;
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        box.offset = new Vector2(x, y);
    }

    private static tk2dSprite Sprite(GameObject parent, string name, float x, float y)
    {
        return EffectPrefab.Sprite(Prefab.Go(name, parent, x, y), name);
    }
}
