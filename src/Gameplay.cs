/*
 * Runs one loaded level: Load walks the level's top-level sections by exact name, registers the
 * entities it finds in per-kind lists, initializes them and spawns the starting character from the
 * tagged start marker. Init must run before Load, because it creates those lists and the player
 * component. Entity removals and crate explosions are queued and only carried out in LateUpdate
 * while a level is loaded and the game is not paused. Characters are kept as GameObjects, and each
 * add or removal calls UpdateLimits so that every press learns the current character count.
 * Destroy tears all of this down so a later Load starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gameplay : MonoBehaviour
{
    private const float ACTIVITY_DISTANCE = 5f;

    /// <summary>
    /// Handlers subscribed to OnLoad are raised by DispatchOnLoad two frames after Load returns,
    /// not during Load.
    /// </summary>
    public delegate void OnLoadDel();
    public event OnLoadDel OnLoad;

    /// <summary>
    /// Set in Awake; a second Gameplay waking later would overwrite it.
    /// </summary>
    private static Gameplay _instance;

    /// <summary>
    /// Created in Init; each spawned character is handed to it as an IControllable, and removals
    /// take it back out.
    /// </summary>
    private GardeVo.Player _player;

    /// <summary>
    /// Entities from the OBJECTS and CONTAINERS sections plus those passed to InitObject;
    /// LateUpdate drops queued entries from here.
    /// </summary>
    private List<Entity> _gameobjects;
    private List<GameObject> _characters;
    private List<Entity> _doors;
    private List<Entity> _areas;

    /// <summary>
    /// Entities spawned at runtime through AddGameobject, kept apart from the level's own entities.
    /// </summary>
    private List<Entity> _liveGameobjects;
    /// <summary>
    /// Only crates found directly under OBJECTS; ForceCrateMoveDown and RemoveCrate scan this list.
    /// </summary>
    private List<CrateBase> _crates;
    /// <summary>
    /// Filled by RemoveCrate and emptied by LateUpdate after each queued crate explodes.
    /// </summary>
    private List<CrateBase> _cratesToExplode;
    private List<Press> _presses;
    
    /// <summary>
    /// Scratch list used only inside DisappearAllButPlayer and cleared at its end.
    /// </summary>
    private List<ICharacter> _charactersToDisappear;

    private GameObject _level;

    /// <summary>
    /// Deferred destroy queue; RemoveGameobject rejects duplicates and LateUpdate empties it.
    /// </summary>
    private List<Entity> _toDestroy;
    private bool _pause;
    private CharacterStart _start;

    /// <summary>
    /// Fetched lazily from the cache on the first AddFullLabel and forgotten by RemoveFullLabel or
    /// Destroy.
    /// </summary>
    private Full _fullLabel;

    public static Gameplay instance
    {
        get { return _instance; }
    }

    public GardeVo.Player player
    {
        get { return _player; }
    }

    public List<Entity> entities
    {
        get { return _gameobjects; }
    }

    public bool pause
    {
        get { return _pause; }
    }

    public List<GameObject> characters
    {
        get { return _characters; }
    }

    /// <summary>
    /// Load stores its checkpoint argument here unchanged, so it reads Vector3.zero when the level
    /// started from the start marker.
    /// </summary>
    public Vector3 checkpoint
    {
        get { return DataManager.instance.TempCheckpoint; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Calling this again replaces every list and adds another Player component to the same
    /// GameObject.
    /// </summary>
    public void Init()
    {
        _gameobjects = new List<Entity>();
        _toDestroy = new List<Entity>();
        _characters = new List<GameObject>();
        _charactersToDisappear = new List<ICharacter>();
        _doors = new List<Entity>();
        _areas = new List<Entity>();
        _liveGameobjects = new List<Entity>();
        _crates = new List<CrateBase>();
        _cratesToExplode = new List<CrateBase>();
        _presses = new List<Press>();

        _player = gameObject.AddComponent<GardeVo.Player>();
        _player.Init();
    }

    /// <summary>
    /// While the label is tweening, the call is ignored, so neither Show nor the new position is
    /// applied.
    /// </summary>
    public void AddFullLabel(Vector3 position)
    {
        if (_fullLabel == null)
        {
            _fullLabel = AddGameobject("full").GetComponent<Full>();
        }

        if (!_fullLabel.tweening)
        {
            _fullLabel.Show();
            _fullLabel.transform.localPosition = position;
        }
    }

    /// <summary>
    /// Clearing the reference makes the next AddFullLabel fetch a fresh label from the cache.
    /// </summary>
    public void RemoveFullLabel()
    {
        if (_fullLabel != null)
        {
            _fullLabel.Remove();
            _fullLabel = null;
        }
    }

    /// <summary>
    /// The flag stops LateUpdate from processing its queues, so removals requested during a pause
    /// wait until Resume.
    /// </summary>
    public void Pause()
    {
        _pause = true;
        _player.ResetControls();
    }

    public void Resume()
    {
        _pause = false;
    }

    /// <summary>
    /// Yielding null twice delays OnLoad by two frames: t goes 0 to 1 to 2, then the loop exits.
    /// </summary>
    IEnumerator DispatchOnLoad()
    {
        var t = 0;
        while (t != 2)
        {
            ++t;
            yield return null;
        }
        if (OnLoad != null) OnLoad();
    }

    /// <summary>
    /// A tempCapsules value of -1 means the start marker's capsule count is used. Section names not
    /// matched below are ignored, and only direct children of each section are visited.
    /// </summary>
    public void Load(GameObject level, Vector3 checkpoint, int tempCapsules = -1)
    {
        // The camera is parked far off the level, keeping its z, until MoveToInitialPos runs at
        // the end of Load.
        Main.instance.gameplayCamera.gameObject.transform.position = new Vector3(-1000f, -1000f, Main.instance.gameplayCamera.gameObject.transform.position.z);

        _level = level;
        foreach (Transform section in level.gameObject.transform)
        {
            if (section.gameObject.name == "OBJECTS")
            {
                foreach (Transform child in section)
                {
                    // Start character
                    if (child.gameObject.tag == "start")
                    {
                        var start = child.gameObject.GetComponent<CharacterStart>();
                        _start = start;
                        // A checkpoint of Vector3.zero selects the marker's own position; any
                        // other value is used as the spawn point.
                        var pos = checkpoint == Vector3.zero ? _start.transform.position : checkpoint;
                        DataManager.instance.TempCheckpoint = checkpoint;
                        var go = AddCharacter(pos, Vector3.one, start.gunType, start.ammo, start.maxAmmo, tempCapsules == -1 ? _start.capsules : tempCapsules, start.maxCapsules, start.maxClones, start.behaviorID);
                        // The marker is hidden after the character is spawned from its settings,
                        // but it still goes through the entity checks below.
                        child.gameObject.SetActive(false);
                        Main.instance.cameraScript.SetType(start.cameraMode);

                        if (_start.state == CharacterStart.CharacterState.lay)
                        {
                            go.GetComponent<ICharacter>().behavior.Lay();
                        }
                    }

                    // Registration and Init happen before the type checks, so a collectable is
                    // initialized even when it is then deactivated.
                    var entity = child.gameObject.GetComponent<Entity>();
                    if (entity != null)
                    {
                        _gameobjects.Add(entity);
                        entity.Init();
                    }

                    if (entity is Collectable)
                    {
                        // A collectable whose status, looked up by its GameObject name, is true is
                        // deactivated.
                        child.gameObject.SetActive(!DataManager.instance.GetCollectableStatus(entity.gameObject.name));
                    }

                    if (entity is CrateBase)
                    {
                        _crates.Add(entity as CrateBase);
                    }

                    if (entity is Press)
                    {
                        _presses.Add(entity as Press);
                    }
                }
            }
            else if (section.gameObject.name == "AREAS")
            {
                foreach (Transform child in section)
                {
                    var entity = child.gameObject.GetComponent<Entity>();
                    if (entity != null)
                    {
                        _areas.Add(entity);
                        entity.Init();
                    }
                }
            }
            else if (section.gameObject.name == "DOORS")
            {
                foreach (Transform child in section)
                {
                    var entity = child.gameObject.GetComponent<Entity>();
                    if (entity != null)
                    {
                        _doors.Add(entity);
                        entity.Init();
                    }
                }
            }
            else if (section.gameObject.name == "SOUNDS")
            {
                foreach (Transform child in section)
                {
                    var src = child.gameObject.GetComponent<AudioSource>();
                    if (src != null) SoundManager.instance.AddGameplayAudioSource(src);
                }
            }
            else if (section.gameObject.name == "CONTAINERS")
            {
                // Each container's own entity and its OBJECTS children join _gameobjects, and its
                // DOORS children join _doors; none of them are added to _crates or _presses.
                foreach (Transform container in section)
                {
                    // The entity itself
                    var entity = container.gameObject.GetComponent<Entity>();
                    if (entity != null)
                    {
                        _gameobjects.Add(entity);
                        entity.Init();
                    }
                    // Its objects
                    foreach (Transform child in container)
                    {
                        if (child.gameObject.name == "OBJECTS")
                        {
                            foreach (Transform containerObject in child)
                            {
                                var e = containerObject.gameObject.GetComponent<Entity>();
                                if (e != null)
                                {
                                    _gameobjects.Add(e);
                                    e.Init();
                                }
                            }
                        }
                        else if (child.gameObject.name == "DOORS")
                        {
                            foreach (Transform container_door in child)
                            {
                                var e = container_door.gameObject.GetComponent<Entity>();
                                if (e != null)
                                {
                                    _doors.Add(e);
                                    e.Init();
                                }
                            }
                        }
                    }
                }
            }
        }

        // Reads _start, so the level must contain a tagged start marker under OBJECTS.
        if (_start.fadeFromBlack)
        {
            UIManager.instance.FadeBlack(1f, 0f, 2f, 0f);
        }

        Main.instance.cameraScript.MoveToInitialPos();
        // Runs again because the character was spawned while the OBJECTS pass was still filling
        // _presses, so presses later in that section had not been told the count.
        UpdateLimits();

        StartCoroutine(this.DispatchOnLoad());
    }

    /// <summary>
    /// The passed crate itself is never moved, since its own y is not greater than itself. Example:
    /// for a crate at (3.0, 1), a crate at (3.1, 2) moves down but one at (3.3, 2) does not.
    /// </summary>
    public void ForceCrateMoveDown(CrateBase crate)
    {
        for (var i = 0; i < _crates.Count; i++)
        {
            var c = _crates[i];

            // A crate counts as stacked when the two x values differ by less than 0.2 and it sits
            // higher.
            if (Mathf.Abs(crate.transform.position.x - c.transform.position.x) < 0.2f)
            {
                if (c.transform.position.y > crate.transform.position.y)
                {
                    c.MoveDown();
                }
            }
        }
    }

    public void RemoveCrate(CrateBase crate)
    {
        // Removed before the scan, so the crate is not compared against itself.
        _crates.Remove(crate);
        var isJerrycan = crate is Jerrycan;
        for (var i = 0; i < _crates.Count; i++)
        {
            var c = _crates[i];

            // Same column and height test as ForceCrateMoveDown, moving down every crate that was
            // stacked above the removed one.
            if (Mathf.Abs(crate.transform.position.x - c.transform.position.x) < 0.2f)
            {
                if (c.transform.position.y > crate.transform.position.y)
                {
                    c.MoveDown();
                }
            }

            if (isJerrycan)
            {
                var crateV = new Vector2(crate.transform.position.x, crate.transform.position.y);
                var cV = new Vector2(c.transform.position.x, c.transform.position.y);

                if(c.WouldExplode(crate.transform.position) && !c.destroyed)
                {
                    // The direction points away from the jerrycan: with the jerrycan at x = 5 and
                    // the crate at x = 4, it is -1.
                    c.SetExplosionDirection(crateV.x > cV.x ? -1 : 1);
                    // The explosions themselves wait for LateUpdate, so they are not triggered
                    // while _crates is being scanned.
                    _cratesToExplode.Add(c);
                }
            }
        }

        // Every character within 3 units of a removed jerrycan is hit; a hit removes the character
        // from _characters, so the loop goes over a copy.
        if (isJerrycan)
        {
            foreach (var go in _characters.ToArray())
            {
                var c = go.GetComponent<ICharacter>();
                // The Vector3 positions become Vector2, so only x and y count toward the 3-unit
                // radius.
                if (Vector2.Distance(crate.transform.position, c.position) < 3f)
                {
                    c.behavior.state.Hit();
                }
            }
        }
    }

    /// <summary>
    /// Entities added here go into _gameobjects, so LateUpdate and Destroy treat them like the
    /// level's own objects.
    /// </summary>
    public void InitObject(GameObject obj)
    {
        var entity = obj.gameObject.GetComponent<Entity>();
        if (entity != null)
        {
            _gameobjects.Add(entity);
            entity.Init();
        }
    }

    /// <summary>
    /// Saves the position and the character's current capsule count in DataManager's temporary
    /// fields.
    /// </summary>
    public void SetCheckpoint(Vector3 cp, ICharacter character)
    {
        DataManager.instance.TempCheckpoint = cp;
        DataManager.instance.TempCapsules = character.gun.capsules;
    }

    /// <summary>
    /// Needs a loaded level, because the object is parented under _level. Entities found on it are
    /// initialized and tracked in _liveGameobjects.
    /// </summary>
    public GameObject AddGameobject(string name)
    {
        var go = GameobjectCache.instance.Get(name);
        go.transform.parent = _level.transform;
        var e = go.GetComponent<Entity>();
        if (e != null)
        {
            e.Init();
            _liveGameobjects.Add(e);
        }
        return go;
    }

    /// <summary>
    /// This variant initializes the character from a previous character rather than a behavior ID.
    /// The body is parked far off-screen while its visuals, gun and body are attached, then moved
    /// to position.
    /// </summary>
    public GameObject AddCharacter(Vector3 position, Vector3 scale, GunProps.GunType gunType, int ammo, int maxAmmo, int capsules, int maxCapsules, int maxClones, ICharacter prevCharacter)
    {
        var go = GameobjectCache.instance.Get(CGameObject.CHARACTER);
        _characters.Add(go);
        var v = GameobjectCache.instance.Get("character_visuals").GetComponent<CharacterVisuals>();
        var character = go.GetComponent<ICharacter>();
        character.gameobject.transform.position = new Vector3(-1000f, -1000f, character.gameobject.transform.position.z);
        character.SetVisuals(v);
        character.SetGun(gunType, ammo, maxAmmo, capsules, maxCapsules, maxClones);
        var cp = GameobjectCache.instance.Get("character_physical_body").GetComponent<CharacterPhysicalBody>();
        character.SetPhysicalBody(cp);
        character.position = position;
        character.scale = scale;
        character.Init(prevCharacter);
        _player.Add(character as IControllable);
        UpdateLimits();


        return go;
    }

    /// <summary>
    /// Used by Load for the start character: the character is initialized from a behavior ID taken
    /// from the start marker.
    /// </summary>
    public GameObject AddCharacter(Vector3 position, Vector3 scale, GunProps.GunType gunType, int ammo, int maxAmmo, int capsules, int maxCapsules, int maxClones, int behaviorID)
    {
        var go = GameobjectCache.instance.Get(CGameObject.CHARACTER);
        _characters.Add(go);
        var v = GameobjectCache.instance.Get("character_visuals").GetComponent<CharacterVisuals>();
        var c = go.GetComponent<ICharacter>();
        c.SetVisuals(v);
        c.position = position;
        c.scale = Vector3.one;
        var cp = GameobjectCache.instance.Get("character_physical_body").GetComponent<CharacterPhysicalBody>();
        c.SetPhysicalBody(cp);
        c.SetGun(gunType, ammo, maxAmmo, capsules, maxCapsules, maxClones);
        c.Init(behaviorID);
        _player.Add(c as IControllable);
        UpdateLimits();
        return go;
    }

    /// <summary>
    /// Only queues the entity; it is destroyed in the next unpaused LateUpdate while a level is
    /// loaded.
    /// </summary>
    public void RemoveGameobject(Entity entity)
    {
        if (!_toDestroy.Contains(entity))
        {
            _toDestroy.Add(entity);
        }
    }

    /// <summary>
    /// After the removal, one remaining character that is rough disappears and the screen fades to
    /// black before the level restarts; with no characters left, the fade and restart happen
    /// directly. Example: removing one of two characters leaves a count of 1.
    /// </summary>
    public void RemoveCharacter(GameObject obj)
    {
        _characters.Remove(obj);

        var controllable = obj.GetComponent<IControllable>();

        var character = obj.GetComponent<ICharacter>();
        SoundManager.instance.RemoveTarget(character);

        if (controllable != null)
        {
            _player.Remove(controllable);
        }

        UpdateLimits();

        StartCoroutine(TranslateAndDestroy(character));

        var count = _characters.Count;

        if (count == 1)
        {
            var c = _characters[0].GetComponent<ICharacter>();
            if (c.isRough)
            {
                c.Disappear();
                UIManager.instance.FadeBlack(0f, 1f, 3f, 0.5f, LevelManager.instance.Restart);
            }

        }
        else if(count == 0)
        {
            UIManager.instance.FadeBlack(0f, 1f, 3f, 0.5f, LevelManager.instance.Restart);
        }
    }

    /// <summary>
    /// The character is made inactive and moved far away, then destroyed after two fixed updates.
    /// </summary>
    IEnumerator TranslateAndDestroy(ICharacter c)
    {
        c.behavior.Inactive();
        c.position = new Vector3(-1000f, -1000f, 0);
        var i = 0;
        while (i != 2)
        {
            ++i;
            yield return new WaitForFixedUpdate();
        }
        c.Destroy();
    }

    /// <summary>
    /// Scans from the end of _characters, so the most recently added character not under player
    /// control is the one taken; at most one is removed per call.
    /// </summary>
    public void RemoveExceedClone()
    {
        for (var i = _characters.Count; i > 0; --i)
        {
            var controllable = _characters[i - 1].GetComponent<IControllable>();
            if (controllable != _player.controllable)
            {
                var c = _characters[i - 1].GetComponent<ICharacter>();
                _player.Remove(controllable);
                c.Disappear();
                break;
            }
        }
    }

    public void DisappearAllButPlayer()
    {

        SoundManager.instance.Play(SoundManager.instance.clearClones, false, 1f, 32);

        // Candidates are gathered first and made to disappear in a second loop, so _characters is
        // not being iterated while Disappear runs.
        foreach (var go in _characters)
        {
            var c = go.GetComponent<ICharacter>();
            var controllable = go.GetComponent<IControllable>();
            if (controllable != _player.controllable)
            {
                _charactersToDisappear.Add(c);
            }
        }

        foreach (var c in _charactersToDisappear)
        {
            c.Disappear();
        }

        _charactersToDisappear.Clear();
    }

    void LateUpdate()
    {
        if (_level != null &&
            !_pause)
        {
            // Entries are removed from _gameobjects or else _liveGameobjects, but every queued
            // entity is destroyed, including doors and areas that stay in their own lists.
            foreach (var entity in _toDestroy)
            {
                if (_gameobjects.Contains(entity)) _gameobjects.Remove(entity);
                else if (_liveGameobjects.Contains(entity)) _liveGameobjects.Remove(entity);

                entity.Destroy();
            }

            _toDestroy.Clear();

            // Runs after the destroy queue, on every crate RemoveCrate queued since the last
            // unpaused frame.
            for(var i = 0; i < _cratesToExplode.Count; ++i)
            {
                _cratesToExplode[i].Explode();
            }

            _cratesToExplode.Clear();
        }
    }

    /// <summary>
    /// Every press receives the total number of characters, player and clones alike.
    /// </summary>
    public void UpdateLimits()
    {

        foreach (var press in _presses)
        {
            press.UpdateClones(_characters.Count);
        }
    }

    /// <summary>
    /// Characters are destroyed directly rather than through RemoveCharacter, so no restart fade is
    /// triggered. Setting _level to null stops LateUpdate until the next Load.
    /// </summary>
    public void Destroy()
    {
        _player.Destroy();

        _fullLabel = null;

        Main.instance.cameraScript.Reset();

        _toDestroy.Clear();
        _cratesToExplode.Clear();
        _crates.Clear();
        _presses.Clear();

        foreach (var entity in _liveGameobjects)
        {
            entity.Destroy();
        }
        _liveGameobjects.Clear();

        foreach (var door in _doors)
        {
            door.Destroy();
        }
        _doors.Clear();

        foreach (var area in _areas)
        {
            area.Destroy();
        }
        _areas.Clear();

        foreach (var entity in _gameobjects)
        {
            entity.Destroy();
        }
        _gameobjects.Clear();

        foreach (var go in _characters)
        {
            var c = go.GetComponent<ICharacter>();
            c.Destroy();
        }
        _characters.Clear();

        _charactersToDisappear.Clear();

        _level = null;
    }
}
