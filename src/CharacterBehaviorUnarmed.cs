/*
 * Drives an unarmed character as a state machine. The constructor builds one state object per mode
 * and reuses it, and public commands such as Walk, Jump or Crouch switch between these objects
 * through SetState, which disposes the outgoing state before it initialises the new one. Alongside
 * the switch, each command sets the body mode, the dust particles and the animator clip, and
 * several commands zero one velocity axis on both physicalBody and legs. Walk, Idle and PushWalk
 * do nothing off the ground, and Jump also accepts a pending lateJump. Init(behavior) maps the
 * previous behaviour's state ID onto the matching state here. Several commands are empty and
 * ignore the call.
 */
using UnityEngine;

public class CharacterBehaviorUnarmed : ICharacterBehavior {
	private ICharacter _character;
	/// <summary>
	/// Stays null until Init or a state-copying Init calls SetState, so Dispose must not run before
	/// one of them.
	/// </summary>
	private ICharacterState _state;
	private ICharacterState _stateIdle;
	private ICharacterState _stateFall;
	private ICharacterState _stateWalk;
	private ICharacterState _stateJump;
	private ICharacterState _stateDoubleJump;
	private ICharacterState _stateCrouch;
	private ICharacterState _stateCrouchIdle;
	private ICharacterState _stateFly;
	private ICharacterState _stateBent;
	private ICharacterState _stateBentIdle;
	private ICharacterState _stateLanding;
	private ICharacterState _stateWalkByCommand;
	private ICharacterState _statePush;
	private ICharacterState _stateInactive;
	private ICharacterState _statePushWalk;
	private ICharacterState _stateLay;
	private ICharacterState _stateStandUp;

	/// <summary>
	/// Every state is created once here and reused on each switch, so isWalk and isJump can compare
	/// by reference. A state's Init must therefore reset anything it relies on.
	/// </summary>
	public CharacterBehaviorUnarmed(ICharacter character) {
		_character = character;
		
		_stateIdle = new CharacterStateIdle(this);
		_stateFall = new CharacterStateFall(this);
		_stateWalk = new CharacterStateWalk(this);
		_stateJump = new CharacterStateJump(this);
		_stateDoubleJump = new CharacterStateDoubleJump(this);
		_stateCrouch = new CharacterStateCrouch(this);
		_stateCrouchIdle = new CharacterStateCrouchIdle(this);
		_stateFly = new CharacterStateFly(this);
		_stateBent = new CharacterStateBent(this);
		_stateBentIdle = new CharacterStateBentIdle(this);
		_stateLanding = new CharacterStateLanding(this);
		_stateWalkByCommand = new CharacterStateWalkByCommand(this);
		_statePush = new CharacterStatePush(this);
		_stateInactive = new CharacterStateInactive(this);
		_statePushWalk = new CharacterStatePushWalk(this);
		_stateLay = new CharacterStateLay(this);
		_stateStandUp = new CharacterStateStandUp(this);
	}

	public void SawHalf() {}

	public void Kick() {}

	public void KickBent() {}
	
	public void EnterDoor() {
		_character.EnterDoor();
	}
	
	public void Dispose() {
		_state.Dispose();
	}
	
	public void FocusOn() {

	}
	
	/// <summary>
	/// The old state is disposed before _state changes, and only then does the new state's Init
	/// run. For example, leaving Bent stops its footstep coroutine first. Switching to the state
	/// that is already active disposes it and initialises it again.
	/// </summary>
	private void SetState(ICharacterState newState) {
		if (_state != null) {
			_state.Dispose();
		}
		_state = newState;
		_state.Init();
	}
	
	/// <summary>
	/// Stops any gun fire and zeroes horizontal velocity on both bodies, keeping the vertical
	/// component, so the character does not slide while the landing clip plays.
	/// </summary>
	public void Land() {
		_character.jumpDust.Play();
		_character.gun.StopFire ();
		SetState(_stateLanding);
		_character.animator.Play (CAnimation.LANDING);
		_character.physicalBody.velocity = new Vector2(0f, _character.physicalBody.velocity.y);
		_character.legs.velocity = new Vector2(0f, _character.legs.velocity.y);
	}
	
	public void OnFrozenFloor() {
		
	}

	public void Wind() {
	}

	/// <summary>
	/// Stops dust and horizontal motion on both bodies, keeping vertical velocity, so the character
	/// stands still while the push clip plays.
	/// </summary>
	public void Push() {
		_character.dust.Stop ();
		_character.animator.Play (CAnimation.PUSH);
		SetState(_statePush);
		_character.physicalBody.velocity = new Vector2(0f, _character.physicalBody.velocity.y);
		_character.legs.velocity = new Vector2(0f, _character.legs.velocity.y);
	}

	/// <summary>
	/// Off the ground the request is ignored and the current state stays active.
	/// </summary>
	public void PushWalk() {
		if (_character.groundSensor.onGround) {
			_character.dust.Play();
			_character.animator.Play(CAnimation.PUSH_WALK);
			SetState(_statePushWalk);
		}
	}

	
	public void OnFrozenFloorExit() {
	}
	
	public void Freeze() {
		
	}
	
	/// <summary>
	/// Walks the character toward the door target under command. The sorting order drops to 1, and
	/// Init and OutDoor put it back to 3.
	/// </summary>
	public void InDoor(Vector3 to) {
		_character.dust.Play ();

		_character.sprite.SortingOrder = 1;
		
		CharacterStateWalkByCommand s = _stateWalkByCommand as CharacterStateWalkByCommand;
		// Faces the target: a character at x=5 walking to x=2 gets d=-1, so its sprite scale is
		// mirrored on x. When x is equal, d is 1.
		float d = _character.position.x > to.x ? -1f : 1f;

		_character.scale = new Vector3(d, 1f, 1f);

		// The target is set before SetState, so it is already in place when the state's Init runs.
		s.WalkTo(to);
		
		SetState(_stateWalkByCommand);
		_character.animator.PlayFromFrame(CAnimation.WALK_UNARMED, 2);
	}
	
	/// <summary>
	/// Restores the sorting order and then chooses the next state. Off the ground it always falls.
	/// On the ground it idles when direction is 0 and walks otherwise. When direction is 0, the
	/// previous facing is kept.
	/// </summary>
	public void OutDoor() {
		_character.sprite.SortingOrder = 3;
		if (_character.direction != 0) {
			_character.scale = new Vector3(_character.direction, 1f, 1f);	
		}
		if (_character.groundSensor.onGround) {
			if (_character.direction == 0) {
				Idle();
			} else {
				Walk();
			}
		} else {
			Fall();
		}
	}
	
	public void IdleInDoor() {
		
	}
	
	/// <summary>
	/// Freezes horizontal motion and shows the unarmed idle clip while the inactive state holds.
	/// </summary>
	public void Inactive() {
		_character.dust.Stop();
		SetState(_stateInactive);
		_character.animator.Play(CAnimation.IDLE_UNARMED);
		_character.physicalBody.velocity = new Vector2(0f, _character.physicalBody.velocity.y);
		_character.legs.velocity = new Vector2(0f, _character.legs.velocity.y);
	}
	
	/// <summary>
	/// IsKinematic(true) is called before the fly state starts, and no command in this class calls
	/// IsKinematic(false).
	/// </summary>
	public void Fly() {
		_character.IsKinematic(true);
		SetState(_stateFly);
		_character.animator.Play(CAnimation.FLY);
	}
	
	/// <summary>
	/// Always starts in the fall state, whether or not the character is on the ground.
	/// </summary>
	public void Init() {
		_character.sprite.SortingOrder = 3;
		Fall();
	}

	/// <summary>
	/// Takes over the previous behaviour's state; an unknown state ID falls back to falling, and a
	/// null source leaves _state unchanged.
	/// </summary>
	public void Init(ICharacterBehavior behavior) {
		// Unlike Init(), this does not call Fall, so when CopyFrom finds no state, _state stays as
		// it was.
		CopyFrom(behavior);
		_character.sprite.SortingOrder = 3;
	}

	/// <summary>
	/// Walk resumes the walk clip from frame 2, and IDLE and UNZOMBIE both become idle. FALL and
	/// every ID not listed become fall with the idle clip, not the FALL clip. For example, a
	/// behaviour leaving in BENT (8) arrives here falling and playing idle_unarmed.
	/// </summary>
	private void CopyFrom(ICharacterBehavior b) {
		if (b != null && b.state != null) {
			int s = b.state.ID;
			
			if (s == CState.WALK) {
				SetState(_stateWalk);
				_character.animator.PlayFromFrame(CAnimation.WALK_UNARMED, 2);
			} else if (s == CState.FALL) {
				SetState(_stateFall);
				_character.animator.Play(CAnimation.IDLE_UNARMED);
			} else if (s == CState.IDLE || s == CState.UNZOMBIE) {
				SetState(_stateIdle);
				_character.animator.Play(CAnimation.IDLE_UNARMED);
			} else if (s == CState.JUMP) {
				SetState(_stateJump);
				_character.animator.Play(CAnimation.JUMP_UNARMED);
			} else if (s == CState.DOUBLE_JUMP) {
				SetState(_stateDoubleJump);
				_character.animator.Play (CAnimation.DOUBLE_JUMP_UNARMED);
			} else {
				SetState(_stateFall);
				_character.animator.Play(CAnimation.IDLE_UNARMED);
			}
		}
	}

	public void Walk() {
		// Off the ground the call is ignored, so a walk input while airborne leaves the jump or
		// fall state active.
		if (_character.groundSensor.onGround) {
			_character.dust.Play();
			// The body is switched to standing height before the walk state starts.
			_character.BodyModeStand();
			_character.animator.PlayFromFrame(CAnimation.WALK_UNARMED, 2);
			SetState(_stateWalk);
		}
	}
	
	public void Idle() {
		if (_character.groundSensor.onGround) {
			_character.dust.Stop();
			_character.BodyModeStand();
			SetState(_stateIdle);
			_character.animator.Play(CAnimation.IDLE_UNARMED);
			// Only the horizontal velocity is cleared, so a character that goes idle on a slope
			// keeps its vertical motion.
			_character.physicalBody.velocity = new Vector2(0f, _character.physicalBody.velocity.y);
			_character.legs.velocity = new Vector2(0f, _character.legs.velocity.y);
		}
	}
	
	public void Jump() {
		// lateJump allows a jump while not on the ground, and the flag is consumed here so it can
		// be used only once.
		if (_character.groundSensor.onGround || _character.lateJump) {
			_character.jumpDust.Play();
			_character.dust.Stop();
			_character.BodyModeStand();
			_character.lateJump = false;
			SetState(_stateJump);
			_character.animator.Play(CAnimation.JUMP_UNARMED);
			// The vertical velocity of both bodies is zeroed before the force is added, so any
			// upward or downward motion before the jump neither adds to nor cancels the impulse.
			_character.physicalBody.velocity = new Vector2(_character.physicalBody.velocity.x, 0f);
			_character.legs.velocity = new Vector2(_character.legs.velocity.x, 0f);
			_character.legs.AddForce(new Vector2(0f, CSpeed.JUMP_IMPULSE_Y));
		}
	}
	
	public void DoubleJump() {
		// The doubleJump flag, not the ground sensor, decides whether a second jump is allowed. It
		// is cleared here and set again outside this class.
		if (_character.doubleJump) {
			_character.jumpDust.Play();
			_character.dust.Stop();
			_character.BodyModeStand();
			_character.doubleJump = false;
			SetState(_stateDoubleJump);
			_character.animator.Play(CAnimation.DOUBLE_JUMP_UNARMED);
			_character.legs.velocity = new Vector2(_character.legs.velocity.x, 0f);
			_character.physicalBody.velocity = new Vector2(_character.physicalBody.velocity.x, 0f);
			_character.legs.AddForce(new Vector2(0f, CSpeed.JUMP_IMPULSE_Y));
		}
	}
	
	/// <summary>
	/// There is no ground check here, so Fall can be forced from any state.
	/// </summary>
	public void Fall() {
		_character.dust.Stop();
		_character.BodyModeStand();
		SetState(_stateFall);
		_character.animator.Play(CAnimation.FALL);
	}
	
	/// <summary>
	/// Starts bent walking with no ground check. Bent height is set before the state switch.
	/// </summary>
	public void Bent() {
		_character.dust.Play();
		_character.BodyModeBent();
		_character.animator.Play(CAnimation.BENT_UNARMED);
		SetState(_stateBent);
	}
	
	public void BentIdle() {
		_character.dust.Stop();
		_character.BodyModeBent();
		_character.animator.Play(CAnimation.BENT_IDLE_UNARMED);
		SetState(_stateBentIdle);
		// BentIdle zeroes vertical velocity and keeps horizontal velocity, which is the opposite
		// of Idle.
		_character.legs.velocity = new Vector2(_character.legs.velocity.x, 0f);
		_character.physicalBody.velocity = new Vector2(_character.physicalBody.velocity.x, 0f);
	}
	
	public void Crouch() {
		_character.dust.Stop();
		// StopFire is empty in this behaviour, so only dust, body mode and clip change.
		StopFire();
		_character.BodyModeCrouch();
		_character.animator.Play(CAnimation.CROUCH);
		SetState(_stateCrouch);
	}
	
	public void CrouchIdle() {
		_character.dust.Stop();
		StopFire();
		_character.BodyModeCrouch();
		_character.animator.Play(CAnimation.CROUCH_IDLE);
		SetState(_stateCrouchIdle);
		_character.legs.velocity = new Vector2(_character.legs.velocity.x, 0f);
		_character.physicalBody.velocity = new Vector2(_character.physicalBody.velocity.x, 0f);
	}
	
	public void Fire() { }
	
	public void StopFire() { }
	
	public void Clone() { }
	
	/// <summary>
	/// A hit removes the character outright.
	/// </summary>
	public void Hit() {
		_character.Remove();
	}

	/// <summary>
	/// Only true has an effect. After ToZombie the legs are made non-kinematic, and false is
	/// ignored.
	/// </summary>
	public void Zombie(bool v) {
		if (v) {
			_character.ToZombie();
			_character.legs.isKinematic = false;
		}
	}

	public void Unzombie() {}

	public void Arme() {
		_character.ToArmed();
	}

	public void Unarme() {}

	public void Lay() {
		_character.animator.Play(CAnimation.LAY);
		SetState(_stateLay);
	}

	public void StandUp() {
		_character.animator.Play(CAnimation.STANDUP);
		SetState(_stateStandUp);
	}

	public ICharacterState state {
		get {
			return _state;
		}
	}
	
	public ICharacter character {
		get {
			return _character;
		}
	}
	
	/// <summary>
	/// True only while the shared walk state object is current. The command-driven walk and push
	/// walk do not count.
	/// </summary>
	public bool isWalk {
		get {
			return _state == _stateWalk;
		}
	}
	
	/// <summary>
	/// Counts falling as jumping, but the double-jump state is not included.
	/// </summary>
	public bool isJump {
		get {
			return _state == _stateJump || _state == _stateFall;
		}
	}
	
	public int ID {
		get {
			return CBehavior.UNARMED;
		}
	}

	/// <summary>
	/// Both flags are constant, so this behaviour always allows a zombie change and a switch to
	/// another behaviour.
	/// </summary>
	public bool zombiable {
		get {
			return true;
		}
	}

	public bool switchable {
		get {
			return true;
		}
	}
}
