/*
 * Interactive level objects and an enemy for a 2D Unity game: two selectable switches, capsule
 * pickups and the crates that spill them, one-off scripted effects, and the Forester enemy.
 * CageButton and Caller register themselves as a character's selectable while it stands in range
 * and show a hint popup; selecting CageButton opens a cage, while Caller sends an IMovable such as
 * Cart to a point and stays lit until Cart raises its arrival or abort event. Forester passes
 * Update, FixedUpdate and Release to an IForesterBehavior, which passes them to its current
 * IForesterState; states call back into the behavior to switch. Ground contact for the states
 * comes from GGroundSensor's overlap count.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// One-shot switch: once selected it stays active, so it never offers itself again and the cage is
/// opened only once.
/// </summary>
public class CageButton : Entity, ISelectable
{
	[SerializeField]
	private Cage _cage;
	/// <summary>
	/// Set to true in Select and cleared only by Destroy.
	/// </summary>
	private bool _active;

	/// <summary>
	/// Hint popup shown while a character is in range; null when none is shown, which the add and
	/// remove paths check to avoid duplicates.
	/// </summary>
	private Entity _popup;

	public override void OnCharacterEnter(ICharacter character)
	{
		if (!_active) {
			// Registering as the character's selectable is what lets Select reach this button; it
			// happens on every enter while inactive, even when a popup already exists.
			character.selectable = this;

			if (_popup == null) {
				// PC shows the action-key hint, every other platform the tap hint.
				if (Main.instance.platform == Main.PLATFORM_PC) {
					AddPopup(CGameObject.POPUP_ACTION);
				} else {
					AddPopup(CGameObject.POPUP_TAP);
				}
			}
		}
	}

	public override void OnCharacterExit(ICharacter character)
	{
		// Clears the selection only if it still points here, so leaving this button does not undo
		// a selectable that another entity has claimed since.
		if (character.selectable == this) {
			character.selectable = null;

			if (_popup != null) {
				RemovePopup();
			}
		}
	}

	/// <summary>
	/// Drops the popup without touching the character's selection.
	/// </summary>
	public void OnCharacterRemove()
	{
		if (_popup != null) {
			RemovePopup();
		}
	}

	private void AddPopup(string popup)
	{
		_popup = Gameplay.instance.AddGameobject(popup).GetComponent<Entity>(); 
		// The popup's local position is taken from this button's world position, 1.5 units above
		// it, at z -2.
		_popup.gameObject.transform.localPosition = new Vector3(transform.position.x, transform.position.y + 1.5f, -2);
	}

	private void RemovePopup()
	{
		_popup.Remove();
		_popup = null;
	}

	public void Select(ICharacter character)
	{
		if (!_active) {
			_active = true;

			// The popup goes away on activation because an active button no longer accepts
			// selection.
			if (_popup != null) {
				RemovePopup();
			}

			SoundManager.instance.Play(SoundManager.instance.elevatorButton, false, 1, 32);
			_cage.Open();
		}
	}

	public override void Destroy()
	{
		_cage = null;
		_popup = null;
		_active = false;
		base.Destroy();
	}
}

/// <summary>
/// Sends a movable object to a fixed point when selected and shows its on animation until that move
/// ends or is aborted.
/// </summary>
public class Caller : Entity, ISelectable
{
	[SerializeField]
	private Entity _objToMove;
	[SerializeField]
	private Vector3 _point;
	[SerializeField]
	private bool _break;
	[SerializeField]
	private string _stateOn;
	[SerializeField]
	private string _stateOff;
	[SerializeField]
	private Vector3 _popupPoint;
	[SerializeField]
	private Speaker _speaker;

	private bool _active;

	private IMovable _movable;

	private tk2dSpriteAnimator _animator;

	private Entity _popup;

	/// <summary>
	/// Start wires the handlers. Destroy unhooks them only when _movable is set, which covers an
	/// object destroyed before Start ran.
	/// </summary>
	private void Start()
	{
		_movable = _objToMove as IMovable;
		_animator = GetComponent<tk2dSpriteAnimator>();

		_movable.ReachDestination += Off;
		_movable.AbortCall += OnElevatorAbort;
	}

	/// <summary>
	/// Arrival handler: plays the off animation and, when _break is set, calls Break on the
	/// movable. The _active check ignores arrivals while this caller is idle.
	/// </summary>
	private void Off(object sender, System.EventArgs e)
	{
		if (_active) {
			_active = false;
			_animator.Play(_stateOff);

			if (_break) {
				_movable.Break();
			}
		}
	}

	/// <summary>
	/// Abort handler: same as arrival but never calls Break.
	/// </summary>
	private void OnElevatorAbort(object sender, System.EventArgs e)
	{
		if (_active) {
			_active = false;
			_animator.Play(_stateOff);
		}
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		if (!_active) {
			character.selectable = this;

			if (_popup == null) {
				if (Main.instance.platform == Main.PLATFORM_PC) {
					AddPopup(CGameObject.POPUP_ACTION);
				} else {
					AddPopup(CGameObject.POPUP_TAP);
				}
			}
		}
	}

	public override void OnCharacterExit(ICharacter character)
	{
		if (character.selectable == this) {
			character.selectable = null;

			if (_popup != null) {
				RemovePopup();
			}
		}
	}

	public void OnCharacterRemove()
	{
		if (_popup != null) {
			RemovePopup();
		}
	}

	private void AddPopup(string popup)
	{
		_popup = Gameplay.instance.AddGameobject(popup).GetComponent<Entity>(); 
		_popup.gameObject.transform.localPosition = new Vector3(transform.position.x, transform.position.y + 1.5f, -2);
	}

	private void RemovePopup()
	{
		_popup.Remove();
		_popup = null;
	}

	public void Select(ICharacter character)
	{
		// While its move is running, Select does nothing, so a second press cannot restart it.
		if (!_active) {
			_active = true;

			if (_speaker != null) {
				_speaker.Play();
			}

			if (_popup != null) {
				RemovePopup();
			}

			SoundManager.instance.Play(SoundManager.instance.elevatorButton, false, 1, 32);
			_animator.Play(_stateOn);
			// MoveTo comes last, after _active is set and the on animation starts. The arrival or
			// abort event is what turns the caller off again.
			_movable.MoveTo(_point);
		}
	}

	public override void Destroy()
	{
		if (_movable != null) {
			_movable.ReachDestination -= Off;
			_movable.AbortCall -= OnElevatorAbort;
			_movable = null;
		}
		_speaker = null;
		_animator = null;
		_popup = null;
		_active = false;
		base.Destroy();
	}
}

public class Capsule : Entity, ISawable
{
	private Rigidbody2D _body;

	public Rigidbody2D body {
		get { return _body; } 
	}

	/// <summary>
	/// Guards the pickup, so a capsule already passed to Remove cannot be added to a gun a second
	/// time.
	/// </summary>
	private bool _removed;

	public override void Init()
	{
		_removed = false;
		// The body is looked up once and kept across later Init calls.
		if (_body == null) {
			_body = GetComponent<Rigidbody2D>();
		} 
		base.Init();
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		// A full gun shows the full label 1.4 units above the capsule and leaves the capsule in
		// place, so it can be picked up on a later enter.
		if (character.gun.capsules == character.gun.maxCapsules) {
			Gameplay.instance.AddFullLabel(new Vector3(transform.position.x, transform.position.y + 1.4f, 0));
		} else if (!_removed) {
			character.gun.AddCapsule();
			SoundManager.instance.Play(SoundManager.instance.capsule, false, 1, 32);
			Remove();
		}
	}

	public override void Remove()
	{
		_removed = true;
		// The effect spawns at the capsule's own local position.
		GameObject FX = Gameplay.instance.AddGameobject("bulletFX");
		FX.transform.localPosition = transform.localPosition;
		base.Remove();
	}

	/// <summary>
	/// Sawing destroys the capsule with a glass sound instead of handing it to a character.
	/// </summary>
	public void Saw()
	{
		SoundManager.instance.Play(SoundManager.instance.glass, false, 1, 32);
		Remove();
	}
}

/// <summary>
/// Breakable crate: a hit or an explosion both end in Remove, which leaves glass and throws out one
/// capsule.
/// </summary>
public class CapsuleBox : CrateBase
{
	public override void Init()
	{
		// _destructible is set before base.Init runs.
		_destructible = true;
		base.Init();
	}

	public override void Hit()
	{
		Remove();
	}

	public override void Explode()
	{
		Hit();
	}

	public override void Remove()
	{
		SoundManager.instance.Play(SoundManager.instance.glass, false, 0.5f, 32);
		GameObject glass = Gameplay.instance.AddGameobject(CGameObject.GLASS);
		glass.transform.position = transform.position;

		GameObject c = Gameplay.instance.AddGameobject(CGameObject.CAPSULE);
		c.transform.position = transform.position;
		Capsule capsule = c.GetComponent<Capsule>();
		// x force is random in -500 to 500 and y force in 1000 to 1500, so the capsule always goes
		// up; for example (200, 1200) throws it up and to the right. Torque adds a random spin.
		capsule.body.AddForce(new Vector2(Random.Range(-500f, 500f), Random.Range(1000f, 1500f)));
		capsule.body.AddTorque(Random.Range(-100f, 100f));

		// The spawns read this box's position, so they happen before base.Remove.
		base.Remove();
	}
}

/// <summary>
/// Marker type: CharacterCapsule checks whether what it hits is one of these.
/// </summary>
public class CapsuleJack : Entity
{
}

/// <summary>
/// Moves horizontally to a target x by setting velocity. It raises ReachDestination on arrival and
/// AbortCall when a new MoveTo replaces an unfinished move.
/// </summary>
public class Cart : Entity, IMovable
{
	[SerializeField]
	private float _speed = 2;
	/// <summary>
	/// The running move coroutine; non-null means a move is in progress.
	/// </summary>
	private IEnumerator _movement;

	public event System.EventHandler ReachDestination;
	public event System.EventHandler AbortCall;

	private Rigidbody2D _body;

	private void Awake()
	{
		_body = GetComponent<Rigidbody2D>();	
	}

	public override void Destroy()
	{
		_movement = null;
		base.Destroy();
	}

	public void Break()
	{

	}

	public void MoveTo(Vector3 point)
	{
		// A running move is stopped and reported as aborted before the new one starts. Velocity is
		// zeroed so the cart does not keep sliding.
		if (_movement != null) {
			_body.velocity = Vector2.zero;

			StopCoroutine(_movement);
			if (AbortCall != null) { AbortCall(this, null); }
		}
		
		_movement = Movement(point);
		StartCoroutine(_movement);
	}
	
	private IEnumerator Movement(Vector3 point)
	{
		SoundManager.instance.Play(SoundManager.instance.elevator, true, 1, 32);
		// Direction is fixed once from the start position: a target to the left gives -1,
		// otherwise 1.
		int direction = (transform.localPosition.x > point.x) ? -1 : 1;

		// The loop ends only when x equals the target exactly, which in practice happens through
		// the snap below.
		while (transform.localPosition.x != point.x) {
			// _speed is in units per second, whatever the frame rate.
			_body.velocity = new Vector2(_speed * direction, 0);
		
			// Overshoot check: the cart passes the target between frames, so once it crosses,
			// velocity is zeroed and x is snapped to point.x, ending the loop at the next check.
			// Example: heading right to 10 and reaching 10.03, x becomes 10.
			if ((direction > 0 && transform.localPosition.x > point.x) || (direction < 0 && transform.localPosition.x < point.x)) {
				_body.velocity = Vector2.zero;
				transform.localPosition = new Vector3(point.x, transform.localPosition.y, transform.localPosition.z);
			}
			yield return null;
		}
		// The looping move sound stops and the stop sound plays once.
		SoundManager.instance.Stop(SoundManager.instance.elevator);
		SoundManager.instance.Play(SoundManager.instance.elevatorStop, false, 1, 32);

		// Cleared on arrival, so the next call is not reported as an aborted move.
		_movement = null;
		if (ReachDestination != null) { ReachDestination(this, null); }
	}
}

public class CharacterCapsule : Entity
{
	private bool _launch;
	private tk2dSpriteAnimator _animator;
	
	public override void Init()
	{
		_animator = GetComponentInChildren<tk2dSpriteAnimator>();
		_launch = true;
		base.Init();	
	}

	private void Update()
	{
		// Each frame the capsule rises 30 units per second until a 1-unit ray straight up hits
		// something on the character raycast mask.
		if (_launch) {
			float y = transform.position.y + 30 * Time.deltaTime;
			RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up, 1f, Main.instance.characterRycastMask);

			if (hit.collider != null) {
				_launch = false;

				Entity entity = hit.collider.gameObject.GetComponent<Entity>();
				// A CapsuleJack above charges the capsule; any other hit smashes it.
				if (entity != null && entity is CapsuleJack) {
					_animator.Play("charge");		
				} else {
					_animator.Play("smashed");
				}
				// On a hit the capsule is placed 1.4 below the hit point. _launch is already
				// false, so it stops moving.
				y = hit.point.y - 1.4f;
			}
			transform.position = new Vector3(transform.position.x, y, transform.position.z);
		}
	}
}

public class CharacterSawedLegs : Entity
{
	private tk2dSpriteAnimator _animator;

	public override void Init()
	{
		_animator = GetComponent<tk2dSpriteAnimator>();
		base.Init();
	}

	public void Move()
	{
		// Slides 2 units in its facing direction, the sign of localScale.x, over 2 seconds, then
		// calls Stop.
		transform.DOMoveX(transform.localPosition.x + 2 * transform.localScale.x, 2)
			.OnComplete(Stop);
	}

	private void Stop()
	{
		_animator.Play("sawedFall");
		// Removal waits a random 3 to 5 seconds after the fall animation starts.
		DOVirtual.DelayedCall(Random.Range(3f, 5f), Remove);
	}

	public override void Destroy()
	{
		_animator = null;
		base.Destroy();
	}
}

public class CharacterShadow : Entity
{
	[SerializeField]
	private float _x;
	[SerializeField]
	private float _duration;
	[SerializeField]
	private Door _door;

	private tk2dSprite _sprite;
	private tk2dSpriteAnimator _animator;

	public override void Init()
	{
		_sprite = GetComponent<tk2dSprite>();
		// Sorting order is 3 while walking and drops to 1 at the door, so the shadow draws beneath
		// sprites with higher orders.
		_sprite.SortingOrder = 3;
		_animator = GetComponent<tk2dSpriteAnimator>();
		_animator.Play(CAnimation.IDLE_ARMED);
		base.Init();
	}

	public void Move()
	{
		// Faces toward _x: scale -1 when the target is to the left.
		int dir = (transform.localPosition.x > _x) ? -1 : 1;

		transform.localScale = new Vector3(dir, 1, 1);
		_animator.Play(CAnimation.WALK_ARMED);
	
		// A linear ease gives a constant speed of distance divided by _duration.
		transform.DOLocalMoveX(_x, _duration)
			.OnComplete(InDoor)
			.SetEase(Ease.Linear);
	}

	private void InDoor()
	{
		_animator.Play(CAnimation.IDLE_ARMED);
		_sprite.SortingOrder = 1;
		_door.OpenAndClose();

		// Removal follows after about 0.4 seconds of summed frame time.
		StartCoroutine(RemoveDelay());
	}

	private IEnumerator RemoveDelay()
	{
		float t = 0;
		while (t < 0.4f) {
			t += Time.deltaTime;
			yield return null;
		}

		Remove();
	}

	public override void Destroy()
	{
		_door = null;
		_sprite = null;

		_animator = null;
		base.Destroy();
	}
}

public class CharacterShadowTrigger : Entity
{
	[SerializeField]
	private CharacterShadow _character;

	/// <summary>
	/// Makes the shadow's walk start only on the first character entry.
	/// </summary>
	private bool _triggered;

	public override void OnCharacterEnter(ICharacter character)
	{
		if (!_triggered) {
			_triggered = true;

			_character.Move();
		}
	}

	public override void Destroy()
	{
		_character = null;
		base.Destroy();
	}
}

public class CharacterSmashed : Entity
{
	[SerializeField]
	private tk2dSprite _sprite;
	[SerializeField]
	private ParticleSystem _ps;

	public override void Init()
	{
		// Colour and particle time are reset first, so a reused object starts fully opaque. Alpha
		// then fades to 0 over 3 seconds and Remove runs.
		_sprite.color = Color.white;
		_ps.time = 0;
		
		DOTween.ToAlpha(
			() => _sprite.color,
			x => _sprite.color = x,
			0,
			3)
			.OnComplete(Remove);

		_ps.Play();
		base.Init();
	}

	public override void Remove()
	{
		// Particles are stopped on every Remove, including the one at the end of the fade.
		_ps.Stop();
		base.Remove();
	}
}

/// <summary>
/// Counts walkable colliders overlapping its trigger. A counter rather than a flag keeps onGround
/// true across touching pieces: enter A gives 1, enter B gives 2, exit A gives 1, so it is still on
/// ground.
/// </summary>
public class GGroundSensor : MonoBehaviour
{
	private int _walkable;

	public bool onGround { 
		get { return _walkable > 0; }
	}

	private void OnTriggerEnter2D(Collider2D collider) 
	{
		if (collider.tag == CTags.WALKABLE) {
			_walkable++;
		}
	}

	private void OnTriggerExit2D(Collider2D collider) 
	{
		if (collider.tag == CTags.WALKABLE) {
			_walkable--;
		}
	}

	/// <summary>
	/// Forces the count to zero regardless of what still overlaps.
	/// </summary>
	public void Reset()
	{
		_walkable = 0;
	}
}

public class Forester : Entity, ISawable, ISpringable
{
	[SerializeField]
	private GGroundSensor _groundSensor;
	[SerializeField]
	private BoxCollider2D _bodyShape;

	private tk2dSpriteAnimator _animator;
	private Rigidbody2D _body;
	/// <summary>
	/// The active behavior; Init sets it to the dumb behavior, whose current state receives Update,
	/// FixedUpdate and Release.
	/// </summary>
	private IForesterBehavior _behavior;
	private IForesterBehavior _behaviorDumb;
	private IForesterBehavior _behaviorSmart;

	public tk2dSpriteAnimator animator {
		get { return _animator; }
	}

	public Rigidbody2D body {
		get { return _body; } 
	}

	public GGroundSensor groundSensor {
		get { return _groundSensor; }
	}

	public override void Init()
	{
		_body = GetComponent<Rigidbody2D>();
		// The behavior is built after _body but before _animator. Its constructor enters the
		// helmeted state, whose Init is empty, so this order works only while that Init touches
		// neither.
		_behaviorDumb = new ForesterBehaviorDumb(this);
		_animator = GetComponent<tk2dSpriteAnimator>();

		_behavior = _behaviorDumb;
		base.Init();
	}

	public void Press()
	{
		SoundManager.instance.Play(SoundManager.instance.death, false, 1, 32);
		GameObject fx = Gameplay.instance.AddGameobject(CGameObject.CHARACTER_PRESS_FX);
		fx.transform.localPosition = transform.localPosition;
		Remove();
	}

	public void BodyModeStand()
	{
		// All three shapes keep the bottom edge at -0.5 (stand -0.5 to 0.6, crouch -0.5 to 0, bent
		// -0.5 to 0.3), so a pose change shrinks the collider from the top only.
		_bodyShape.size = new Vector2(0.6f, 1.1f);
		_bodyShape.offset = new Vector2(0f, 0.05f);
	}

	public void BodyModeCrouch()
	{
		_bodyShape.size = new Vector2(0.6f, 0.5f);
		_bodyShape.offset = new Vector2(0f, -0.25f);
	}

	public void BodyModeBent()
	{
		_bodyShape.size = new Vector2(0.6f, 0.8f);
		_bodyShape.offset = new Vector2(0f, -0.1f);
	}

	public void Release()
	{
		// Forwarded to the current state; the helmeted state reacts by releasing the body to fall.
		_behavior.state.Release();
	}

	private void Update() 
	{
		_behavior.Update();
	}

	private void FixedUpdate()
	{
		_behavior.FixedUpdate();
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		// Touching the forester hits the character through the character's own current state.
		character.behavior.state.Hit();
	}

	public void Launch()
	{
		// Swaps the forester for a spring object at the same position, launches it, then removes
		// the forester.
		GameObject c = Gameplay.instance.AddGameobject("foresterSpring");
		c.transform.position = transform.position;
		ForesterSpring spring = c.GetComponent<ForesterSpring>();
		spring.Launch();
		Remove();
	}

	public void Saw()
	{
		Remove();
	}
}

public class ForesterSpring : Entity
{
	private tk2dSpriteAnimator _animator;
	private bool _launched;

	public override void Init()
	{
		_animator = GetComponent<tk2dSpriteAnimator>();
		base.Init();
	}

	private void Smash()
	{
		_animator.Play("smashed");

		// Spawns two arms and a head at the spring's position, each pushed sideways by a random
		// force between -1000 and 1000.
		GameObject arm1 = Gameplay.instance.AddGameobject(CGameObject.ARM);
		arm1.transform.localPosition = transform.localPosition;
		arm1.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000f, 1000f), 0));
		GameObject arm2 = Gameplay.instance.AddGameobject(CGameObject.ARM);
		arm2.transform.localPosition = transform.localPosition;
		arm2.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000f, 1000f), 0));
		GameObject head = Gameplay.instance.AddGameobject(CGameObject.HEAD);
		head.transform.localPosition = transform.localPosition;
		head.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1000f, 1000f), 0));
	}

	public void Launch()
	{
		_animator.Play("launch");
		_launched = true;
	}

	public void StopLaunch()
	{
		// Ends the rise and smashes wherever the spring is, without waiting for a ceiling.
		_launched = false;
		Smash();
	}

	private void Update()
	{
		if (_launched) {
			// Rises 50 units per second. Each frame a 0.7-long ray up on the terrain mask looks
			// for a ceiling.
			float y = transform.localPosition.y + 50 * Time.deltaTime;
			transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);

			Vector2 dir = new Vector2(0, 1);
			Vector2 org = new Vector2(transform.position.x, transform.position.y);
			RaycastHit2D hit = Physics2D.Raycast(org, dir, 0.7f, Main.instance.terrainsMask);

			if (hit.collider != null) {
				// On contact the spring is set 0.35 below the hit point and smashes; clearing
				// _launched stops further movement.
				transform.localPosition = new Vector3(transform.localPosition.x, hit.point.y - 0.35f, transform.localPosition.z);
				_launched = false;
				Smash();
			}
		}
	}
}

/// <summary>
/// Owns one instance of each state, created once and reused. Each transition method sets the state,
/// and most also change the collider, the animation or the velocity.
/// </summary>
public class ForesterBehaviorDumb : IForesterBehavior
{
	private IForesterState _state;
	private IForesterState _stateRun;
	private IForesterState _stateIdle;
	private IForesterState _stateJump;
	private IForesterState _stateFall;
	private IForesterState _stateHelmeted;
	private IForesterState _stateLanding;
	private IForesterState _stateBent;
	private IForesterState _stateCrouch;
	private Forester _forester;

	public Forester forester {
		get { return _forester; }
	}

	public IForesterState state {
		get { return _state; }
	}

	public ForesterBehaviorDumb(Forester forester)
	{
		_forester = forester;

		_stateRun = new ForesterStateRun(this);
		_stateJump = new ForesterStateJump(this);
		_stateFall = new ForesterStateFall(this);
		_stateHelmeted = new ForesterStateHelmeted(this);
		_stateLanding = new ForesterStateLanding(this);
		_stateBent = new ForesterStateBent(this);
		_stateCrouch = new ForesterStateCrouch(this);
		SetState(_stateHelmeted);
	}

	private void SetState(IForesterState newState)
	{
		// The outgoing state is disposed before the new one is set and initialised, so Init runs
		// on every entry; for example, the fall state resets its timer each time Fall is called.
		if (_state != null) {
			_state.Dispose();
		}

		_state = newState;
		_state.Init();
	}

	public void Fall()
	{
		SetState(_stateFall);
		_forester.animator.Play("fall");
	}

	public void Run()
	{
		// Run, Bent and Crouch resize the collider to match the pose; Fall, Jump and Land keep the
		// current shape.
		_forester.BodyModeStand();
		SetState(_stateRun);
		_forester.animator.Play("run");
	}

	public void Jump()
	{
		SetState(_stateJump);
		_forester.animator.Play("jump");
		// Velocity is zeroed before the impulse, so every jump is the same: 350 in the facing
		// direction and 1000 up.
		_forester.body.velocity = new Vector2(0, 0);
		_forester.body.AddForce(new Vector2(_forester.transform.localScale.x * 350, 1000));
	}

	public void Land()
	{
		SetState(_stateLanding);
		_forester.animator.Play("landing");
		// Landing stops horizontal motion but keeps vertical velocity.
		_forester.body.velocity = new Vector2(0, _forester.body.velocity.y);
	}

	public void FixedUpdate() 
	{
		_state.FixedUpdate();
	}

	public void Update()
	{
		_state.Update();
	}

	public void Bent()
	{
		_forester.BodyModeBent();
		SetState(_stateBent);
		_forester.animator.Play("bent");
	}

	public void Crouch()
	{
		_forester.BodyModeCrouch();
		SetState(_stateCrouch);
		_forester.animator.Play("crouch");
	}
}

public class ForesterStateBent : IForesterState
{
	private IForesterBehavior _behavior;
	/// <summary>
	/// Distances and close speed are drawn once per state instance. The behavior creates its states
	/// once, so each forester keeps these values for its life.
	/// </summary>
	private float _maxDistance = Random.Range(9f, 12f);
	private float _minDistance = Random.Range(5f, 7f);
	private float _maxSpeedOnClose;

	public ForesterStateBent(IForesterBehavior behavior)
	{
		_behavior = behavior;
		_maxSpeedOnClose = Random.Range(3.2f, 4.2f);
	}

	public void Dispose()
	{

	}

	public void FixedUpdate()
	{
		if (Main.instance.cameraScript.target != null) {
			int dir = (Main.instance.cameraScript.target.position.x > _behavior.forester.transform.position.x) ? 1 : -1;

			float distance = Vector2.Distance(_behavior.forester.transform.position, Main.instance.cameraScript.target.position);
			float maxSpeed = distance;
				
			if (maxSpeed > 3.2f) {
				maxSpeed = 3.2f;
			}

			// Close range: horizontal speed decays by 1% per physics step until it is below
			// _maxSpeedOnClose, then it is set to that speed toward the target. Example: with
			// close speed 3.5 and current speed 4 it goes 3.96, 3.92 and so on, then becomes 3.5
			// times dir.
			if (distance < _minDistance) {
				_behavior.forester.body.velocity = new Vector2(_behavior.forester.body.velocity.x * 0.99f, _behavior.forester.body.velocity.y);
				if (Mathf.Abs(_behavior.forester.body.velocity.x) < _maxSpeedOnClose) {
					_behavior.forester.body.velocity = new Vector2(_maxSpeedOnClose * dir, _behavior.forester.body.velocity.y);
				}
			} else if (distance > _maxDistance) {
				// Far range: pushes toward the target, with Time.deltaTime giving the fixed step
				// inside FixedUpdate. The cap is min(distance, 3.2), and since distance here
				// exceeds _maxDistance (at least 9), the cap is always 3.2. Between the two ranges
				// velocity is left alone.
				_behavior.forester.body.AddForce(new Vector2(50 * dir * Time.deltaTime, 0));

				if (_behavior.forester.body.velocity.x > maxSpeed) {
					_behavior.forester.body.velocity = new Vector2(maxSpeed, _behavior.forester.body.velocity.y);
				} else if (_behavior.forester.body.velocity.x < -maxSpeed) {
					_behavior.forester.body.velocity = new Vector2(-maxSpeed, _behavior.forester.body.velocity.y);
				}
			}
			// Faces the target on every step, whatever the distance.
			_behavior.forester.transform.localScale = new Vector3(dir, 1, 1);
		}
	}

	public void Init()
	{
		// Enters with horizontal speed 3 to the right, regardless of which side the target is on.
		_behavior.forester.body.velocity = new Vector2(3f, _behavior.forester.body.velocity.y);
	}

	public void Release()
	{

	}

	public void Update()
	{
		Vector2 org = new Vector2(_behavior.forester.transform.localPosition.x + 0.5f, _behavior.forester.transform.localPosition.y);
		// blockedSides starts at 2 and loses one for each side that is open or high (no hit, or a
		// hit 1.3 or farther). Only when both sides are clear does the enemy stand up and run
		// again.
		int blockedSides = 2;
		// lowHits counts sides with a ceiling within 0.7. A hit within 0.1 of the forester's own
		// height counts on neither side, and a ceiling between 0.7 and 1.3 counts as neither, so
		// the state holds.
		int lowHits = 0;
		RaycastHit2D hit = Physics2D.Raycast(org, Vector2.up, 1.5f, Main.instance.characterRycastMask);

		if (hit.collider != null) {
			if (Mathf.Abs(_behavior.forester.transform.localPosition.y - hit.point.y) > 0.1f) {
				if (hit.distance >= 1.3f) {
					blockedSides -= 1;
				} else if (hit.distance <= 0.7f) {
					lowHits += 1;
				}
			}
		} else {
			blockedSides -= 1;
		}

		org = new Vector2(_behavior.forester.transform.localPosition.x - 0.5f, _behavior.forester.transform.localPosition.y);
		hit = Physics2D.Raycast(org, Vector2.up, 1.5f, Main.instance.characterRycastMask);

		if (hit.collider != null) {
			if (Mathf.Abs(_behavior.forester.transform.localPosition.y - hit.point.y) > 0.1f) {
				if (hit.distance >= 1.3f) {
					blockedSides -= 1;
				} else if (hit.distance <= 0.7f) {
					lowHits += 1;
				}
			}
		} else {
			blockedSides -= 1;
		}

		// Run and Crouch cannot both fire: blockedSides reaches 0 only when each side had no hit
		// or one at 1.3 or more, which leaves lowHits at 0.
		if (blockedSides == 0) {
			_behavior.Run();
		}

		if (lowHits > 0) {
			_behavior.Crouch();
		}
	}

	public void Zombie()
	{

	}
}

public class ForesterStateCrouch : IForesterState
{
	private IForesterBehavior _behavior;
	private float _maxDistance = Random.Range(9f, 12f);
	private float _minDistance = Random.Range(5f, 7f);
	private float _maxSpeedOnClose;

	public ForesterStateCrouch(IForesterBehavior behavior)
	{
		_behavior = behavior;
		_maxSpeedOnClose = Random.Range(2.2f, 3.2f);
	}

	public void Dispose()
	{

	}

	public void FixedUpdate()
	{
		if (Main.instance.cameraScript.target != null) {
			int dir = (Main.instance.cameraScript.target.position.x > _behavior.forester.transform.position.x) ? 1 : -1;

			float distance = Vector2.Distance(_behavior.forester.transform.position, Main.instance.cameraScript.target.position);
			float maxSpeed = distance;
				
			// Same chase as the bent state, but with a 2.2 cap and a close speed from 2.2 to 3.2.
			if (maxSpeed > 2.2f) {
				maxSpeed = 2.2f;
			}

			if (distance < _minDistance) {
				_behavior.forester.body.velocity = new Vector2(_behavior.forester.body.velocity.x * 0.99f, _behavior.forester.body.velocity.y);
				if (Mathf.Abs(_behavior.forester.body.velocity.x) < _maxSpeedOnClose) {
					_behavior.forester.body.velocity = new Vector2(_maxSpeedOnClose * dir, _behavior.forester.body.velocity.y);
				}
			} else if (distance > _maxDistance) {
				_behavior.forester.body.AddForce(new Vector2(50 * dir * Time.deltaTime, 0));

				if (_behavior.forester.body.velocity.x > maxSpeed) {
					_behavior.forester.body.velocity = new Vector2(maxSpeed, _behavior.forester.body.velocity.y);
				} else if (_behavior.forester.body.velocity.x < -maxSpeed) {
					_behavior.forester.body.velocity = new Vector2(-maxSpeed, _behavior.forester.body.velocity.y);
				}
			}
			_behavior.forester.transform.localScale = new Vector3(dir, 1, 1);
		}
	}

	public void Init()
	{
		_behavior.forester.body.velocity = new Vector2(2f, _behavior.forester.body.velocity.y);
	}

	public void Release()
	{

	}

	public void Update()
	{
		// localScale.x is ±1 after FixedUpdate, so the two rays still sit 0.5 to either side; the
		// sign only swaps which side is cast first.
		Vector2 org = new Vector2(_behavior.forester.transform.localPosition.x + _behavior.forester.transform.localScale.x * 0.5f, _behavior.forester.transform.localPosition.y);
		// blockedSides starts at 2 and loses one per side whose ceiling is 0.7 or more away or
		// absent. Only when both sides give room does the enemy rise to bent.
		int pressHits = 0;
		// pressHits counts sides with a ceiling closer than 0.3.
		int blockedSides = 2;
		RaycastHit2D hit = Physics2D.Raycast(org, Vector2.up, 1.5f, Main.instance.characterRycastMask);

		if (hit.collider != null) {
			if (Mathf.Abs(_behavior.forester.transform.localPosition.y - hit.point.y) > 0.1f) {
				if (hit.distance >= 0.7f) {
					blockedSides -= 1;
				} else if (hit.distance < 0.3f) {
					pressHits += 1;
				}
			}
		} else {
			blockedSides -= 1;
		}

		org = new Vector2(_behavior.forester.transform.localPosition.x - _behavior.forester.transform.localScale.x * 0.5f, _behavior.forester.transform.localPosition.y);
		hit = Physics2D.Raycast(org, Vector2.up, 1.5f, Main.instance.characterRycastMask);

		if (hit.collider != null) {
			if (Mathf.Abs(_behavior.forester.transform.localPosition.y - hit.point.y) > 0.1f) {
				if (hit.distance >= 0.7f) {
					blockedSides -= 1;
				} else if (hit.distance < 0.3f) {
					pressHits += 1;
				}
			}
		} else {
			blockedSides -= 1;
		}

		if (blockedSides == 0) {
			_behavior.Bent();
		}

		// Press needs both sides under 0.3, so one low side does not crush. It cannot coincide
		// with Bent, which needs both sides clear at 0.7 or more.
		if (pressHits > 1) {
			_behavior.forester.Press();
		}
	}

	public void Zombie()
	{
		
	}
}

public class ForesterStateFall : IForesterState
{
	private IForesterBehavior _behavior;
	private float _t;

	public ForesterStateFall(IForesterBehavior behavior)
	{
		_behavior = behavior;
	}

	public void Dispose()
	{

	}

	public void FixedUpdate()
	{
	
	}

	public void Init()
	{
		// Reset on each entry because the same state object is reused.
		_t = 0;
	}

	public void Release()
	{

	}

	public void Update()
	{
		_t += Time.deltaTime;
		// Time in the air decides the outcome: ground reached after more than 0.3 seconds goes to
		// Land, sooner goes straight to Run. Example: touchdown at 0.2 seconds runs on.
		if (_behavior.forester.groundSensor.onGround) {
			if (_t > 0.3f) {
				_behavior.Land();
			} else {
				_behavior.Run();
			}
		}
	}

	public void Zombie()
	{
		
	}
}

public class ForesterStateHelmeted : IForesterState
{
	private IForesterBehavior _behavior;

	public ForesterStateHelmeted(IForesterBehavior behavior)
	{
		_behavior = behavior;
	}

	public void Dispose()
	{

	}

	public void FixedUpdate()
	{

	}

	public void Init()
	{
	
	}

	public void Release()
	{
		// Switches the body from kinematic to dynamic so physics takes over, then enters the fall
		// state. Until Release is called, the forester stays in this state doing nothing.
		_behavior.forester.body.isKinematic = false;
		_behavior.Fall();
	}

	public void Update()
	{

	}

	public void Zombie()
	{

	}
}

/// <summary>
/// A MonoBehaviour with empty Start and Update; it is not an IForesterState.
/// </summary>
public class ForesterStateIdle : MonoBehaviour
{
	void Start ()
	{

	}

	void Update ()
	{

	}
}

public class ForesterStateJump : IForesterState
{
	private IForesterBehavior _behavior;

	public ForesterStateJump(IForesterBehavior behavior)
	{
		_behavior = behavior;
	}

	public void Dispose()
	{

	}

	public void FixedUpdate()
	{

	}

	public void Init()
	{

	}

	public void Release()
	{

	}

	public void Update()
	{
		// Switches to falling once vertical speed drops below -0.1, just past the top of the arc.
		if (_behavior.forester.body.velocity.y < -0.1f) {
			_behavior.Fall();
		}
	}

	public void Zombie()
	{
		
	}
}
