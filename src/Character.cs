/*
 * Runs one controllable character by passing input (move, jump, shoot, clone) to the current
 * behaviour object, whose state object does the work on each Update and FixedUpdate. The character
 * is built from separate parts: a Rigidbody2D "legs" on this object, a physical body held to it by
 * a FixedJoint2D, and a visuals object moved to follow it every frame. SetVisuals, SetPhysicalBody
 * and Init must run before the first Update, because many members read those parts without null
 * checks. The To* methods switch behaviour by initialising the new one from the old one and then
 * disposing the old one. Each death method spawns effects or body parts at the character's
 * position, frees the camera and hands the object to Gameplay.RemoveCharacter, while Destroy tears
 * the parts down so the object can be reused.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;

public class Character : Entity, ICharacter, IControllable, IWindable
{
	/// <summary>
	/// Joint on this object; SetPhysicalBody connects it to the physical body's rigidbody, which
	/// ties the legs and the body together.
	/// </summary>
	[SerializeField]
	private FixedJoint2D _joint;
	/// <summary>
	/// Registered with SoundManager as a gameplay source in both Init overloads and unregistered in
	/// Destroy.
	/// </summary>
	[SerializeField]
	private AudioSource _as;

	/// <summary>
	/// Both events are raised with this character as sender and null arguments, and only when a
	/// listener is attached.
	/// </summary>
	public event EventHandler OnFreeze;
	public event EventHandler OnEnterDoor;

	/// <summary>
	/// Supplied from outside through SetVisuals and SetPhysicalBody and set back to null in
	/// Destroy.
	/// </summary>
	private CharacterVisuals _visuals;
	private CharacterPhysicalBody _physicalBody;
	/// <summary>
	/// Rigidbody2D on this same object, fetched in Awake.
	/// </summary>
	private Rigidbody2D _legs;

	private BaseCharacterGun _gun;
	/// <summary>
	/// Last value passed to Move; Stop and both Init overloads reset it to 0.
	/// </summary>
	private int _direction;
	private bool _doubleJump;
	/// <summary>
	/// Both jump flags are cleared by Init; LateJumpCountdown clears lateJump 0.2 seconds after
	/// AllowLateJump.
	/// </summary>
	private bool _lateJump;

	/// <summary>
	/// Non-null only while a suicide countdown is running; ApplySuicide, CancelSuicide and Destroy
	/// unhook and clear it.
	/// </summary>
	private SuicideIcon _suicideIcon;
	private ISelectable _selectable;

	private Area _area;
	/// <summary>
	/// -1 is the value restored by Destroy.
	/// </summary>
	private int _areaCutID = -1;

	public bool left, right;

	/// <summary>
	/// Points at one of the four instances below; isArmed and isRough compare against them by
	/// reference.
	/// </summary>
	private ICharacterBehavior _behavior;
	private ICharacterBehavior _armed;
	private ICharacterBehavior _unarmed;
	private ICharacterBehavior _wind;
	private ICharacterBehavior _rough;

	/// <summary>
	/// One instance of each behaviour is created per character and reused on every switch, each
	/// built with a reference to this character.
	/// </summary>
	void Awake()
	{
		_armed = new CharacterBehaviorArmed(this);
		_unarmed = new CharacterBehaviorUnarmed(this);
		_wind = new CharacterBehaviorWind(this);
		_rough = new CharacterBehaviorRough(this);
		_legs = GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// Any existing gun is stopped and destroyed first, then a component matching the type is added
	/// and the ammo, capsule and clone limits are copied onto it. For example, SetGun(generic, 5,
	/// 10, 1, 3, 4) leaves a CharacterGun with ammo 5 of 10, capsules 1 of 3 and maxClones 4.
	/// </summary>
	public void SetGun(GunProps.GunType type, int ammo, int maxAmmo, int capsules, int maxCapsules, int maxClones)
	{
		if (_gun != null)
		{
			_gun.StopFire();
			// Unity removes the component at the end of the frame. _gun is cleared at once, so the
			// new component takes over straight away.
			Destroy(_gun);
			_gun = null;
		}

		if (type == GunProps.GunType.disabled)
		{
			_gun = gameobject.AddComponent<CharacterGunDisabled>();
		} else if (type == GunProps.GunType.generic)
		{
			_gun = gameobject.AddComponent<CharacterGun>();
		} else if (type == GunProps.GunType.distant)
		{
			_gun = gameobject.AddComponent<CharacterGunDistant>();
		} else if (type == GunProps.GunType.none)
		{
			_gun = gameobject.AddComponent<CharacterGunNone>();
		}

		_gun.character = this;
		_gun.ammo = ammo;
		_gun.capsules = capsules;
		_gun.maxAmmo = maxAmmo;
		_gun.maxCapsules = maxCapsules;
		_gun.maxClones = maxClones;
	}

	public void Freeze()
	{
		if (OnFreeze != null) OnFreeze(this, null);
	}

    public void SetWind(float windForce, bool impulse)
   {

   }

    /// <summary>
    /// The getter returns the world position, but the setter writes the local position. The same
    /// local position is copied onto the physical body and the visuals so all three parts move
    /// together.
    /// </summary>
    public Vector3 position
	{
		get
		{
			return base.transform.position;
		}
		set
		{
			base.transform.localPosition = new Vector3(value.x, value.y, value.z);
			if (_physicalBody != null) _physicalBody.transform.localPosition = base.transform.localPosition;
			if (_visuals != null) _visuals.transform.localPosition = base.transform.localPosition;
		}
	}

	public GroundSensor groundSensor { get { return _physicalBody.groundSensor; } }

	public Rigidbody2D legs
	{
		get
		{
			return _legs;
		}
	}

	public tk2dSpriteAnimator animator { get { return _visuals.animator; } }
	public tk2dSprite sprite { get { return _visuals.sprite; } }
	public ICharacterBehavior behavior { get { return _behavior; } }
	public ParticleSystem zombieEyes { get { return _visuals.zombieEyes; } }

    /// <summary>
    /// The effect object is spawned at the current position and scale before the character is
    /// moved, because both values change afterwards.
    /// </summary>
    public void Disappear()
    {
        GameObject go = Gameplay.instance.AddGameobject(CGameObject.CHARACTER_DISAPPEAR);
        go.transform.localPosition = position;
		go.transform.localScale = scale;

        if (Main.instance.cameraScript.target == this)
        {
            Main.instance.cameraScript.SetTarget(null);
        }

		// Parks the character and its parts far outside the play space before it is handed back to
		// Gameplay.
		position = new Vector3(-1000, 1000, 0);

		gun.StopFire();
		Gameplay.instance.RemoveCharacter(this.gameObject);
    }

	public void IsKinematic(bool value)
	{
		_legs.isKinematic = value;
	}

	/// <summary>
	/// Makes this the active character: it becomes the sound target and the camera target, its
	/// sprite is drawn white, its behaviour is told to focus, and the GUI counters are refreshed
	/// from its gun.
	/// </summary>
	public void FocusOn()
	{
		SoundManager.instance.SetTarget(this);

		_visuals.sprite.color = Color.white;
		Main.instance.cameraScript.SetTarget(gameObject);
		_behavior.FocusOn();

		// The clone counter shows the current number of characters in Gameplay against the gun's
		// maxClones.
		UIManager.instance.guiMenu.UpdateClones(Gameplay.instance.characters.Count, _gun.maxClones);
		UIManager.instance.guiMenu.UpdateCapsules(_gun.capsules, _gun.maxCapsules);
		UIManager.instance.guiMenu.UpdateAmmo(_gun.ammo, _gun.maxAmmo);
	}

	/// <summary>
	/// The counterpart of FocusOn: it stops firing and greys the sprite.
	/// </summary>
	public void FocusOut()
	{
		_gun.StopFire();
		_visuals.sprite.color = Color.gray;
	}

	/// <summary>
	/// The icon appears 1.6 units above the character and keeps its own z. Death happens only when
	/// the 1-second tween completes and calls ApplySuicide, so CancelSuicide can abort it before
	/// then.
	/// </summary>
	public void CommitSuicide()
	{
		GameObject go = Gameplay.instance.AddGameobject(CGameObject.SUICIDE_ICON);
		go.transform.localPosition = new Vector3(position.x, position.y + 1.6f, go.transform.localPosition.z);

		_suicideIcon = go.GetComponent<SuicideIcon>();
		_suicideIcon.OnComplete += ApplySuicide;
		_suicideIcon.Tween(1f);
	}

	void ApplySuicide()
	{
		// The handler is removed before Remove runs, so a completed icon keeps no link back to
		// this character.
		_suicideIcon.OnComplete -= ApplySuicide;
		_suicideIcon = null;

        Remove();
	}

	public void CancelSuicide()
	{
		if (_suicideIcon != null)
		{
			_suicideIcon.OnComplete -= ApplySuicide;
			_suicideIcon.Cancel();
			_suicideIcon = null;
		}
	}

	/// <summary>
	/// Places the visuals at this object's local position, gives the background light the shared
	/// character light material and hides the zombie eyes.
	/// </summary>
	public void SetVisuals(CharacterVisuals visuals)
	{
		_visuals = visuals;
		_visuals.transform.localPosition = transform.localPosition;
        _visuals.bgLight.GetComponent<MeshRenderer>().material = MaterialManager.instance.characterLight;
        _visuals.zombieEyes.gameObject.SetActive(false);
	}

	/// <summary>
	/// Aligns the body with the character, connects the joint, and gives the body, ground and top
	/// sensors a reference back to this character.
	/// </summary>
	public void SetPhysicalBody(CharacterPhysicalBody body)
	{
		_physicalBody = body;
		_physicalBody.transform.localPosition = transform.localPosition;

		_joint.connectedBody = _physicalBody.body;

		_physicalBody.bodySensor.SetCharacter(this);
		_physicalBody.groundSensor.SetCharacter(this);
		_physicalBody.characterTop.SetCharacter(this);
	}

    public GameObject gameobject
    {
        get
        {
            return transform.gameObject;
        }
    }

    public MonoBehaviour monoBehavior
    {
        get
        {
            return this;
        }
    }

    public AudioSource audioSource
    {
        get
        {
            return _as;
        }
    }

	public Rigidbody2D physicalBody
	{
		get
		{
			return _physicalBody.body;
		}
	}

	public CharacterVisuals visuals
	{
		get
		{
			return _visuals;
		}
	}

	/// <summary>
	/// Resets direction and the jump flags, registers the audio source, selects the behaviour by ID
	/// and initialises it, then runs Entity.Init.
	/// </summary>
	public void Init(int behaviorID)
	{
		direction = 0;
		_lateJump = false;
		_doubleJump = false;

        SoundManager.instance.AddGameplayAudioSource(_as);

		SetBodyType(CBodyType.STAND);

		// Any other ID on the first Init leaves _behavior null and the next line throws; on a
		// reused character the previous behaviour stays.
		if (behaviorID == CBehavior.ARMED) _behavior = _armed;
        else if (behaviorID == CBehavior.UNARMED) _behavior = _unarmed;
        else if (behaviorID == CBehavior.WIND) _behavior = _wind;
		else if (behaviorID == CBehavior.ROUGH) _behavior = _rough;
        _behavior.Init();

		base.Init();
	}

	/// <summary>
	/// Copies another character's behaviour kind, initialising the matching local instance from
	/// that behaviour. If the source has no behaviour, _behavior keeps its current value, which is
	/// null on first use.
	/// </summary>
	public void Init(ICharacter character)
	{
		direction = 0;
		_lateJump = false;
		_doubleJump = false;

        SoundManager.instance.AddGameplayAudioSource(_as);

		if (character.behavior != null)
		{
			if (character.behavior.ID == CBehavior.ARMED) _behavior = _armed;
			else if (character.behavior.ID == CBehavior.UNARMED) _behavior = _unarmed;
			else if (character.behavior.ID == CBehavior.WIND) _behavior = _wind;
			else if (character.behavior.ID == CBehavior.ROUGH) _behavior = _rough;

            _behavior.Init(character.behavior);
		}

		base.Init();
	}

	private void SetBodyType(int type)
	{
	}
	
	public void MoveVertical(int d)
	{
	}

	/// <summary>
	/// The state is turned with the scale vector (direction, 1, 1), so Move(-1) mirrors the
	/// character horizontally and Move(1) faces it right, before the state switches to walking.
	/// </summary>
	public void Move(int direction)
	{
		_direction = direction;
        _behavior.state.Turn(new Vector3(_direction, 1, 1));

        if (_behavior != null && _behavior.state != null) _behavior.state.Walk();
	}

	/// <summary>
	/// Clears the direction and puts the state into idle. This and the three forwarders below do
	/// nothing while there is no behaviour or state.
	/// </summary>
	public void Stop()
	{
		_direction = 0;
		if (_behavior != null && _behavior.state != null) _behavior.state.Idle();
	}

	public void Clone()
	{
		if (_behavior != null && _behavior.state != null) _behavior.state.Clone();
	}

	public void Shoot()
	{
        if (_behavior != null && _behavior.state != null) _behavior.state.Fire();
	}

	public void StopShooting()
	{
        if (_behavior != null && _behavior.state != null) _behavior.state.StopFire();
	}

	/// <summary>
	/// A coroutine that adds frame time until 0.2 seconds have passed, then clears lateJump. Each
	/// AllowLateJump call starts a separate countdown, and each countdown clears the flag when it
	/// finishes.
	/// </summary>
	IEnumerator LateJumpCountdown()
	{
		float t = 0;
		while (t < 0.2f)
		{
			t += Time.deltaTime;
			yield return null;
		}

		lateJump = false;
	}

	public void AllowLateJump()
	{
		StartCoroutine(LateJumpCountdown());
	}

	public void Jump()
	{
		_behavior.state.Jump();
	}

	/// <summary>
	/// Makes the same state call as Jump.
	/// </summary>
	public void DoubleJump()
	{
		_behavior.state.Jump();
	}

	public void Idle()
	{
		_behavior.state.Idle();
	}

	public void Walk()
	{
		_behavior.state.Walk();
	}

	public void Fall()
	{
		_behavior.state.Fall();
	}

	public int direction { get { return _direction; } set { _direction = value; } }
	/// <summary>
	/// The three body modes keep the shape 0.6 wide and set its centre at half its height plus 0.3,
	/// so the bottom edge always stays at 0.3. Stand uses a height of 1.1 centred at 0.85, crouch
	/// 0.5 at 0.55, and bent 0.8 at 0.7.
	/// </summary>
	public void BodyModeStand()
	{
		_physicalBody.bodyShape.size = new Vector2(0.6f, 1.1f);
		_physicalBody.bodyShape.transform.localPosition = new Vector3(0, 0.85f, 0);
	}

	public void BodyModeCrouch()
	{
		_physicalBody.bodyShape.size = new Vector2(0.6f, 0.5f);
		_physicalBody.bodyShape.transform.localPosition = new Vector3(0, 0.55f, 0);
	}

	public void BodyModeBent()
	{
		_physicalBody.bodyShape.size = new Vector2(0.6f, 0.8f);
		_physicalBody.bodyShape.transform.localPosition = new Vector3(0, 0.7f, 0);
	}

	/// <summary>
	/// Chooses the walk state when the ground sensor reports ground and the fall state otherwise.
	/// </summary>
	public void DefineState()
	{
		if (_physicalBody.groundSensor.onGround)
		{
			Walk();
		}
		else
		{
			Fall();
		}
	}

	public bool lateJump { get { return _lateJump; } set { _lateJump = value; } }
	public bool doubleJump { get { return _doubleJump; } set { _doubleJump = value; } }

	public void ToCapsule()
	{
	}

	/// <summary>
	/// The new behaviour is initialised from the previous one before the previous one is disposed,
	/// so it can still read the old behaviour's state. ToArmed, ToUnarmed and ToRough follow the
	/// same order.
	/// </summary>
	public void ToWind()
	{
		ICharacterBehavior prevBehavior = _behavior;
		
		_behavior = _wind;
		_behavior.Init(prevBehavior);
		
		prevBehavior.Dispose();
	}

	public void ToZombie()
	{
	}

	public void ToArmed()
	{
		ICharacterBehavior prevBehavior = _behavior;

		_behavior = _armed;
		_behavior.Init(prevBehavior);

		prevBehavior.Dispose();
	}

	public void ToUnarmed()
	{
		ICharacterBehavior prevBehavior = _behavior;

		_behavior = _unarmed;
		_behavior.Init(prevBehavior);

		prevBehavior.Dispose();
	}

	public void ToRough()
	{
		ICharacterBehavior prevBehavior = _behavior;
		
		_behavior = _rough;
		_behavior.Init(prevBehavior);
		
		prevBehavior.Dispose();
	}

	/// <summary>
	/// Passes the selection to the assigned selectable, if there is one.
	/// </summary>
	public void Select()
	{
		if (selectable != null) selectable.Select(this);
	}

	public void EnterDoor()
	{
		if (OnEnterDoor != null) OnEnterDoor(this, null);
	}

	/// <summary>
	/// Lets the area check for a sub-area, snaps the visuals to this object's world position, then
	/// advances the behaviour's state. _visuals and _behavior must already be set.
	/// </summary>
	void Update()
	{
		if (_area != null) _area.CheckCharacterForSubArea(this);
		_visuals.gameObject.transform.position = transform.position;

		_behavior.state.Update();
	}

	void FixedUpdate()
	{
		_behavior.state.FixedUpdate();
	}

	/// <summary>
	/// Spawns two arms, two legs and a head. Limbs get a random x force of ±100 and a downward y
	/// force of 500 to 1000, while the head is pushed upward with 1000 to 1500. The character is
	/// then parked and removed.
	/// </summary>
	public void SmashDown()
	{
		SoundManager.instance.Play(SoundManager.instance.death);

		var GO = Gameplay.instance.AddGameobject(CGameObject.ARM);
		GO.transform.localPosition = position;
		GO.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-1000f, -500f)));

		GO = Gameplay.instance.AddGameobject(CGameObject.LEG);
		GO.transform.localPosition = position;
		GO.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-1000f, -500f)));

		GO = Gameplay.instance.AddGameobject(CGameObject.LEG);
		GO.transform.localPosition = position;
		GO.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-1000f, -500f)));

		GO = Gameplay.instance.AddGameobject(CGameObject.ARM);
		GO.transform.localPosition = position;
		GO.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-1000f, -500f)));

		GO = Gameplay.instance.AddGameobject(CGameObject.HEAD);
		GO.transform.localPosition = position;
		GO.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(1000f, 1500f)));

		if (Main.instance.cameraScript.target == this)
		{
			Main.instance.cameraScript.SetTarget(null);
		}

		position = new Vector3(-1000, 1000, 0);

		gun.StopFire();
		Gameplay.instance.RemoveCharacter(this.gameObject);
	}

	/// <summary>
	/// Spawns parts with no forces applied. The last part is placed at transform.localPosition
	/// rather than at the world position, and the character itself is not moved before removal.
	/// </summary>
	public void RemoveTrain()
	{
		SoundManager.instance.Play(SoundManager.instance.death);

		GameObject GO = Gameplay.instance.AddGameobject(CGameObject.ARM);
		GO.transform.localPosition = position;

		GO = Gameplay.instance.AddGameobject(CGameObject.LEG);
		GO.transform.localPosition = position;

		GO = Gameplay.instance.AddGameobject(CGameObject.BODY);
		GO.transform.localPosition = position;

		GO = Gameplay.instance.AddGameobject(CGameObject.HEAD);
		GO.transform.localPosition = position;

		GO = Gameplay.instance.AddGameobject(CGameObject.ASS);
		GO.transform.localPosition = transform.localPosition;

		if (Main.instance.cameraScript.target == this)
		{
			Main.instance.cameraScript.SetTarget(null);
		}
		
		gun.StopFire();
		Gameplay.instance.RemoveCharacter(this.gameObject);
	}

	/// <summary>
	/// Spawns five frozen parts, each with a random impulse within the CSpeed ranges and a random
	/// torque of ±5000. The character is not parked before removal.
	/// </summary>
	public void RemoveFrozen()
	{
		SoundManager.instance.Play(SoundManager.instance.simpleDeath);

        Rigidbody2D rb2d;
		GameObject GO = Gameplay.instance.AddGameobject(CGameObject.ARM_FROZEN);
		GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

		GO = Gameplay.instance.AddGameobject(CGameObject.LEG_FROZEN);
		GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

		GO = Gameplay.instance.AddGameobject(CGameObject.BODY_FROZEN);
		GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

		GO = Gameplay.instance.AddGameobject(CGameObject.HEAD_FROZEN);
		GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

		GO = Gameplay.instance.AddGameobject(CGameObject.ASS_FROZEN);
		GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

		if (Main.instance.cameraScript.target == this)
		{
			Main.instance.cameraScript.SetTarget(null);
		}

		gun.StopFire();
		Gameplay.instance.RemoveCharacter(this.gameObject);
	}

	/// <summary>
	/// The smashed sprite's y is rounded to one decimal, away from zero, and then lowered by 0.3.
	/// For example, y 2.347 rounds to 2.3 and gives 2.0.
	/// </summary>
	public void Press()
	{
        GameObject GO = Gameplay.instance.AddGameobject("character_smashed");
        GO.transform.position = new Vector3(position.x, ((float)System.Math.Round(position.y, 1, System.MidpointRounding.AwayFromZero)) - 0.3f, position.z);
        SoundManager.instance.Play(SoundManager.instance.death);

		if (Main.instance.cameraScript.target == this)
		{
			Main.instance.cameraScript.SetTarget(null);
		}

		GO = Gameplay.instance.AddGameobject(CGameObject.CHARACTER_PRESS_FX);
		GO.transform.localPosition = position;

		position = new Vector3(-1000, -1000, 0);

		Gameplay.instance.RemoveCharacter(this.gameObject);
	}

	/// <summary>
	/// The standard death, also reached through ApplySuicide. It spawns five parts with random
	/// CSpeed impulses and torque of ±5000, plays the simple death sound, parks the character at
	/// (-1000, -1000) and removes it.
	/// </summary>
	public override void Remove()
	{
        SoundManager.instance.Play(SoundManager.instance.simpleDeath);

        Rigidbody2D rb2d;
        GameObject GO = Gameplay.instance.AddGameobject(CGameObject.ARM);
        GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

        GO = Gameplay.instance.AddGameobject(CGameObject.LEG);
        GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

        GO = Gameplay.instance.AddGameobject(CGameObject.BODY);
        GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

        GO = Gameplay.instance.AddGameobject(CGameObject.HEAD);
        GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

        GO = Gameplay.instance.AddGameobject(CGameObject.ASS);
        GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-CSpeed.PART_IMPULSE_X, CSpeed.PART_IMPULSE_X), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

        if (Main.instance.cameraScript.target == this)
        {
            Main.instance.cameraScript.SetTarget(null);
        }

        position = new Vector3(-1000, -1000, 0);

        gun.StopFire();
        Gameplay.instance.RemoveCharacter(this.gameObject);
	}

    /// <summary>
    /// Spawns a single sawn-body object with a random x force of ±500 and a CSpeed y impulse.
    /// </summary>
    public void SawHalf()
    {
        SoundManager.instance.Play(SoundManager.instance.simpleDeath);

        Rigidbody2D rb2d;
        GameObject GO = Gameplay.instance.AddGameobject("bodySawed");
        GO.transform.localPosition = position;
        rb2d = GO.GetComponent<Rigidbody2D>();
        rb2d.AddForce(new Vector2(UnityEngine.Random.Range(-500f, 500f), UnityEngine.Random.Range(CSpeed.PART_IMPULSE_Y0, CSpeed.PART_IMPULSE_Y1)));
        rb2d.AddTorque(UnityEngine.Random.Range(-5000f, 5000f));

        if (Main.instance.cameraScript.target == this)
        {
            Main.instance.cameraScript.SetTarget(null);
        }

        position = new Vector3(-1000, -1000, 0);

        gun.StopFire();
        Gameplay.instance.RemoveCharacter(this.gameObject);
    }

	/// <summary>
	/// Removes the character with no effects or sound: it frees the camera, parks the character,
	/// stops the gun and hands it back to Gameplay.
	/// </summary>
	public void PullOut()
	{
		if (Main.instance.cameraScript.target == this)
		{
			Main.instance.cameraScript.SetTarget(null);
		}

		position = new Vector3(-1000, 1000, 0);

		gun.StopFire();
		Gameplay.instance.RemoveCharacter(this.gameObject);
	}

	/// <summary>
	/// Sets the position through the property, so the parts follow, and then tells the camera about
	/// the move.
	/// </summary>
	public void MoveInSpace(Vector3 newPosition)
	{
		position = newPosition;
		
		Main.instance.cameraScript.MoveInSpace(newPosition);
	}

	public bool isZombie
	{
		get
		{
			return false;
		}
	}

	public bool isArmed
	{
		get
		{
            return _behavior == _armed;
		}
	}

	/// <summary>
	/// Area state used by Area.CheckCharacterForSubArea through these properties; Destroy resets
	/// both.
	/// </summary>
	public int areaCutID { get { return _areaCutID; } set { _areaCutID = value; } }
	public Area area { get { return _area; } set { _area = value; } }

	public ISelectable selectable
	{
		get
		{
			return _selectable;
		}
		set
		{
			_selectable = value;
		}
	}

	public ParticleSystem dust { get { return _visuals.dust; } }
	public ParticleSystem jumpDust { get { return _visuals.jumpDust; } }

	public BaseCharacterGun gun { get { return _gun; } }

	public bool switchable
	{
		get
		{
			return _behavior.switchable;
		}
	}

	/// <summary>
	/// Teardown for reuse, in this order: dispose the behaviour, unregister the audio, cancel any
	/// pending suicide, stop the gun and zero the velocities, clear the area links, reset the
	/// ground sensor, destroy the parts, then run Entity.Destroy. Afterwards SetVisuals,
	/// SetPhysicalBody and Init must run again before Update.
	/// </summary>
	public override void Destroy()
	{
        _behavior.Dispose();

        SoundManager.instance.RemoveGameplayAudioSource(_as);

		if (_suicideIcon != null)
		{
			_suicideIcon.OnComplete -= ApplySuicide;
			_suicideIcon.Cancel();
			_suicideIcon = null;
		}

		_gun.StopFire();
		// The velocities are zeroed so a reused character does not start with leftover momentum.
		_legs.velocity = Vector2.zero;
		_legs.angularVelocity = 0;

		_physicalBody.body.velocity = Vector2.zero;

		area = null;
		_selectable = null;

		_physicalBody.groundSensor.Reset();
		_areaCutID = -1;

		_visuals.Destroy();
		_visuals = null;
		_physicalBody.Destroy();
		_physicalBody = null;

		base.Destroy();
	}

	public IControllable controllable { get { return this; } }

	/// <summary>
	/// Explicit IControllable member that returns this component's transform.
	/// </summary>
	Transform IControllable.transform { get { return this.transform; } }

	/// <summary>
	/// Reads and writes only the visuals' scale; Disappear copies it onto the effect.
	/// </summary>
	public Vector3 scale { get { return _visuals.transform.localScale; } set { _visuals.transform.localScale = value; } }
	public bool isRough { get { return _behavior == _rough; } }
}
