using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Level 7: hazards, pickups and crates along one floor (x -58 to 116), the unarmed character
    /// starting at 0. To the right: the gun pickup, a press that is up while one character is in
    /// the level, then low hazards 11 apart, each cleared by a jump (laser, spikes, steam vent, sensor
    /// laser, moving laser, laser lift, a capsule box against a circular saw, a one-shot laser with
    /// its circuit box, the train's killing floor) and an energy field whose button is before it.
    /// To the left: the exit door, ammo, a gift box, a charger, three capsules, a collectable over
    /// the floor, two stacked crates, a capsule box, a jerrycan with a crate on it and a rock crate
    /// that slides to a curb, crates that fall, crates that a local quake drops and a broken press.
    /// </summary>
    private static GameObject HazardsLevel()
    {
        GameObject level = Prefab.Go("level7");

        GameObject terrain = Prefab.Go("TERRAIN", level);
        Solid(terrain, "floor", 29, -0.5f, 176, 1);
        Solid(terrain, "wallLeft", -58.5f, 9, 1, 20);
        Solid(terrain, "wallRight", 116.5f, 9, 1, 20);
        Solid(terrain, "curb", -41.5f, 0.65f, 1, 1.3f);

        GameObject objects = Prefab.Go("OBJECTS", level);
        GameObject start = Prefab.Go("start", objects, 0, 1);
        start.tag = "start";
        CharacterStart marker = start.AddComponent<CharacterStart>();
        marker.behaviorID = 0;
        marker.gunType = GunProps.GunType.none;
        marker.cameraMode = CharacterStart.CameraMode.general;

        GameObject gun = HazardParts.Trigger(objects, "gun", 2.5f, 1, 1, 2);
        Prefab.Add<Gun>(gun, "_gun", EffectPrefab.Sprite(Prefab.Go("gun", gun), "gun").gameObject, "_bg", EffectPrefab.Sprite(Prefab.Go("bg", gun), "gunBg"),
            "type", GunProps.GunType.generic, "_ammo", 10, "_maxAmmo", 30, "_capsules", 1, "_maxCapsules", 3, "_maxClones", 3);

        GameObject press = HazardParts.Press(objects, "press", 6);
        Prefab.Add<Press>(press, "_offset", 1.8f, "_clonesLimit", 1, "_as", press.AddComponent<AudioSource>(),
            "_text", Prefab.Go("count", press, 0, 3.5f).AddComponent<tk2dTextMesh>(), "_icon", EffectPrefab.Sprite(Prefab.Go("icon", press, 0, 4), "pressIconBlue"));

        HazardParts.Trigger(objects, "laser", 11, 0.6f, 0.2f, 1.2f, "pixLaser").AddComponent<Laser>();
        HazardParts.Trigger(objects, "spikes", 22, 0.2f, 1, 0.4f, "spikes").AddComponent<Killable>();
        GameObject steam = HazardParts.Trigger(objects, "steam", 33, 0.6f, 0.6f, 1.2f, "steamVent");
        Prefab.Add<Steam>(steam, "_ps", steam.AddComponent<ParticleSystem>());

        GameObject sensorLaser = HazardParts.Trigger(objects, "sensorLaser", 44, 0.6f, 0.2f, 1.2f);
        Prefab.Add<SensorLaser>(sensorLaser, "_ray", EffectPrefab.Sprite(Prefab.Go("ray", sensorLaser), "pixLaser"));
        GameObject movingLaser = HazardParts.Trigger(objects, "movingSensorLaser", 55, 0.6f, 0.2f, 1.2f);
        Prefab.Add<MovingSensorLaser>(movingLaser, "_distance", 1f, "_speed", 2f, "_h", true, "_ray", EffectPrefab.Sprite(Prefab.Go("ray", movingLaser), "pixLaser"),
            "_as1", movingLaser.AddComponent<AudioSource>());

        // The lift waits high up; a character under it starts it down to y 1.6, its ray below.
        GameObject lift = HazardParts.Trigger(objects, "laserElevator", 66, 7, 2, 7);
        lift.GetComponent<BoxCollider2D>().offset = new Vector2(0, -3.3f);
        Prefab.Add<Rigidbody2D>(lift, "isKinematic", true);
        Prefab.Box(Prefab.Go("platform", lift), 2, 0.4f, false);
        GameObject ray = HazardParts.Trigger(lift, "ray", 0, -0.8f, 0.2f, 1.2f);
        Prefab.Add<LaserElevator>(lift, "_moveTo", 1.6f, "_light", EffectPrefab.Sprite(Prefab.Go("light", lift, 0, 0.3f), "elevatorLight"),
            "_as", lift.AddComponent<AudioSource>(), "_ray", Prefab.Add<LaserElevatorRay>(ray, "_ray", EffectPrefab.Sprite(Prefab.Go("sprite", ray), "pixLaser")));

        // The capsule box stands against the saw's blade, so its capsule lands on the saw.
        HazardParts.CapsuleBox(objects, "capsuleBoxSaw", 77.2f);
        GameObject saw = HazardParts.Trigger(objects, "circularSaw", 78, 0.5f, 1.2f, 1);
        Prefab.Add<CircularSaw>(saw, "_sawSprite", EffectPrefab.Sprite(Prefab.Go("saw", saw), "circularSaw"));

        GameObject circuit = Prefab.Go("circuitBox", objects, 89, 2.5f);
        EffectPrefab.Sprite(circuit, "circuitBox");
        CircuitBox box = Prefab.Add<CircuitBox>(circuit, "_light", EffectPrefab.Sprite(Prefab.Go("light", circuit), "circuitLight").gameObject,
            "_sparks", Prefab.Go("sparks", circuit).AddComponent<ParticleSystem>(), "_hum", circuit.AddComponent<AudioSource>());
        Prefab.Add<SimpleLaser>(HazardParts.Trigger(objects, "simpleLaser", 88, 0.6f, 0.2f, 1.2f, "pixLaser"), "_circuitBox", box);

        HazardParts.Trigger(objects, "trainKillingFloor", 100.75f, 0.25f, 6.5f, 0.5f, "trainFloor").AddComponent<TrainKillingFloor>();

        GameObject field = HazardParts.Trigger(objects, "fieldEnergy", 112, 2, 0.3f, 4, "fieldEnergy");
        FieldEnergy energy = field.AddComponent<FieldEnergy>();
        GameObject button = HazardParts.Trigger(objects, "fieldController", 108, 0.25f, 1.2f, 0.5f);
        Prefab.Add<FieldController>(button, "_field", energy, "_light", EffectPrefab.Sprite(Prefab.Go("light", button, 0, 0.2f), "fieldLight"),
            "_button", EffectPrefab.Sprite(Prefab.Go("button", button, 0, 0.1f), "fieldButton").gameObject);

        HazardParts.Trigger(objects, "ammo", -6, 0.4f, 0.6f, 0.8f, "ammo").AddComponent<Ammo>();
        for (int i = 0; i < 3; i++) HazardsPrefab.Capsule(objects, "capsule" + (i + 1), -18 - 2 * i, 0);

        GameObject charger = HazardParts.Trigger(objects, "charger", -14, 1, 1.2f, 2, "charger");
        GameObject wheel = Prefab.Go("wheel", charger, 0, 0.3f);
        EffectPrefab.Sprite(wheel, "chargerWheelOff");
        tk2dSpriteAnimator wheelAnimator = Prefab.Add<tk2dSpriteAnimator>(wheel, "clips", new List<tk2dSpriteAnimationClip>
        {
            new tk2dSpriteAnimationClip("chargerWheelOff", 1, 10, true), new tk2dSpriteAnimationClip("chargerWheel", 20, 10, false),
        });
        List<GameObject> stored = new List<GameObject>();
        for (int i = 0; i < 3; i++) stored.Add(EffectPrefab.Sprite(Prefab.Go("capsule" + i, charger, -0.4f, 1.8f - 1.2f * i), "capsule").gameObject);
        Prefab.Add<Charger>(charger, "_destructible", true, "_as", charger.AddComponent<AudioSource>(), "_launchImpulse", new Vector2(1, 2),
            "_light", EffectPrefab.Sprite(Prefab.Go("light", charger, 0, 1), "chargerLight"), "_wheel", wheel,
            "_wheelOn", EffectPrefab.Sprite(Prefab.Go("wheelOn", wheel), "chargerWheelOn"), "_wheelAnimator", wheelAnimator,
            "_capsules", stored, "_point", Prefab.Go("point", charger, 0.8f, 0));

        GameObject gift = HazardParts.Trigger(objects, "giftBox", -10, 1, 1.6f, 2);
        GameObject cube = Prefab.Go("cube", gift, 0, 0, false);
        EffectPrefab.Sprite(cube, "giftBoxCube");
        Prefab.Add<GiftBox>(gift, "_doors", new List<GameObject> { EffectPrefab.Sprite(Prefab.Go("doorLeft", gift, -0.4f, 0), "giftBoxDoor").gameObject,
            EffectPrefab.Sprite(Prefab.Go("doorRight", gift, 0.4f, 0), "giftBoxDoor").gameObject },
            "_gift", EffectPrefab.Sprite(Prefab.Go("gift", gift, 0, 1.4f), "gift").gameObject, "_bodySprite", EffectPrefab.Sprite(gift, "giftBoxBody"),
            "_ps", Prefab.Go("ps", gift).AddComponent<ParticleSystem>(), "_psTop", Prefab.Go("psTop", gift, 0, 1).AddComponent<ParticleSystem>(),
            "_cube", Prefab.Add<tk2dSpriteAnimator>(cube, "clips", new List<tk2dSpriteAnimationClip> { new tk2dSpriteAnimationClip("cube", 12, 12, false) }));

        // Over the floor: a jump reaches it.
        Prefab.Add<Collectable>(HazardParts.Trigger(objects, "radio", -25, 2.5f, 0.6f, 0.6f, "radio"), "_id", "radio");

        HazardParts.Crate<Crate>(objects, "crateLow", -28, 0.6f);
        HazardParts.Crate<Crate>(objects, "crateHigh", -28, 1.8f);
        HazardParts.CapsuleBox(objects, "capsuleBox", -31);

        // A blast removes the crate on the jerrycan and throws the rock crate left to the curb.
        HazardParts.Crate<Jerrycan>(objects, "jerrycan", -35, 0.6f, sprite: "jerrycan");
        HazardParts.Crate<Crate>(objects, "crateOnJerrycan", -35, 1.8f);
        HazardParts.Crate<CrateRock>(objects, "crateRock", -36.4f, 0.6f, sprite: "crateRock");

        // Hanging crates that drop 1.4 to the floor.
        Prefab.Add<FallingCrates>(HazardParts.Trigger(objects, "fallingCrates", -44, 1.5f, 1, 3), "_crates",
            new List<CrateBase> { HazardParts.Crate<Crate>(objects, "fallingCrate", -46, 2, 1.4f) });
        GameObject quake = HazardParts.Trigger(objects, "earthquakeLocal", -49, 1.5f, 1, 3);
        Prefab.Add<FallingCapsuleBox>(Prefab.Go("fallingCapsuleBox", objects, -51, 3), "_e", Prefab.Add<EarthquakeLocal>(quake, "_magnitude", 1f, "_dust", new List<EarthquakeDust>()),
            "_crates", new List<Crate> { HazardParts.Crate<Crate>(objects, "quakeCrate", -51, 2, 1.4f) });

        GameObject broken = HazardParts.Press(objects, "pressBroken", -55);
        Prefab.Add<PressBroken>(broken, "_delay", 1f, "_as", broken.AddComponent<AudioSource>());

        Prefab.Box(Prefab.Go("area", Prefab.Go("AREAS", level), 29, 9), 176, 20).gameObject.AddComponent<Area>();

        Prefab.Box(Prefab.Go("exit", Prefab.Go("DOORS", level), -3, 1), 1.5f, 2).gameObject.AddComponent<Door>();
        return level;
    }

    /// <summary>
    /// The level objects' shapes as placed in the editor.
    /// </summary>
    private static class HazardParts
    {
        /// <summary>
        /// An object with a trigger box (and a sprite when named), whose component the level adds.
        /// </summary>
        public static GameObject Trigger(GameObject parent, string name, float x, float y, float width, float height, string sprite = null)
        {
            GameObject go = Prefab.Go(name, parent, x, y);
            Prefab.Box(go, width, height);
            if (sprite != null) EffectPrefab.Sprite(go, sprite);
            return go;
        }

        /// <summary>
        /// A solid crate of 1.2 on the objects layer that characters stand on, moved down by its
        /// height (or the drop given) when the crate under it goes.
        /// </summary>
        public static T Crate<T>(GameObject parent, string name, float x, float y, float drop = 1.2f, string sprite = "crate_1") where T : CrateBase
        {
            GameObject go = Prefab.Go(name, parent, x, y);
            go.layer = OBJECTS_LAYER;
            go.tag = "walkable";
            EffectPrefab.Sprite(go, sprite);
            Prefab.Box(go, 1.2f, 1.2f, false);
            return Prefab.Add<T>(go, "_moveDownOffset", drop);
        }

        public static void CapsuleBox(GameObject parent, string name, float x)
        {
            GameObject go = Prefab.Go(name, parent, x, 0.5f);
            go.layer = OBJECTS_LAYER;
            go.tag = "walkable";
            EffectPrefab.Sprite(go, "capsuleBox");
            Prefab.Box(go, 1, 1, false);
            go.AddComponent<CapsuleBox>();
        }

        /// <summary>
        /// A tall kinematic press standing on the floor, with the sensor under it that kills while
        /// it comes down.
        /// </summary>
        public static GameObject Press(GameObject parent, string name, float x)
        {
            GameObject go = Prefab.Go(name, parent, x, 3);
            go.layer = OBJECTS_LAYER;
            EffectPrefab.Sprite(go, "press");
            Prefab.Box(go, 2.2f, 6, false);
            Rigidbody2D body = Prefab.Add<Rigidbody2D>(go, "isKinematic", true);
            Prefab.Add<PressSensor>(Trigger(go, "sensor", 0, -3.2f, 2, 0.4f), "_body", body);
            return go;
        }
    }
}
