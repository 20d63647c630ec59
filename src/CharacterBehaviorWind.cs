/*
 * Drives a character while it is in wind, using four states: idle, fall, walk and jump. Any
 * command it does not handle is empty. Both Init overloads start the looping wind sound on the
 * character's audio source and stop gun fire. Dispose stops that sound and the current state. Walk
 * and Jump follow the unarmed pattern with wind clips, and both jumping and falling play the fly
 * clip.
 */
using UnityEngine;

public class CharacterBehaviorWind : ICharacterBehavior {
	private ICharacter _character;
	private ICharacterState _state;
	private ICharacterState _stateIdle;
	private ICharacterState _stateFall;
	private ICharacterState _stateWalk;
	private ICharacterState _stateJump;

	public CharacterBehaviorWind(ICharacter character) {
		_character = character;
		
		_stateIdle = new CharacterStateIdleWind(this);
		_stateFall = new CharacterStateFallWind(this);
		_stateWalk = new CharacterStateWalkWind(this);
		_stateJump = new CharacterStateJumpWind(this);
	}

	public void Lay() {}
	
	public void StandUp() {}


	/// <summary>
	/// Requires _state to be set, which Init guarantees. Init(behavior) sets it only when the
	/// previous behaviour had a state.
	/// </summary>
	public void Dispose() {
		_character.audioSource.Stop();
        _state.Dispose();
	}
	
	public void Kick() { }
	
	public void KickBent() { }

	public void SawHalf() {}

	public void EnterDoor() {
		_character.EnterDoor();
	}
	
	public void FocusOn() {
		
	}

	public void Land() {
	}
	
    public void InDoor(Vector3 to) { }

	public void OutDoor() { }

	public void Inactive() { }

	public void OnFrozenFloor() { }

	public void OnFrozenFloorExit() { }

	public void FrozenIdle() { }

	public void Freeze() { }

	public void Wind() { }
    
	public void Unwind() { }

	public void Push() { }

	public void PushWalk() { }

	public void Init() {
        _character.audioSource.loop = true;
        _character.audioSource.clip = SoundManager.instance.wind;
        _character.audioSource.Play();
		StopFire ();

		// _state is set before Fall so that SetState has a state to dispose. The result is that
		// _stateFall is disposed and then initialised again.
		_state = _stateFall;
		Fall();
	}

	/// <summary>
	/// CopyFrom assigns _state directly rather than through SetState, so the copied state's Init is
	/// not called here.
	/// </summary>
	public void Init(ICharacterBehavior behavior) {
		_character.audioSource.loop = true;
        _character.audioSource.clip = SoundManager.instance.wind;
        _character.audioSource.Play();
		StopFire ();

		CopyFrom(behavior);
	}

	public void Smash() { }

	public void Walk() {
		if (_character.groundSensor.onGround) {
			_character.dust.Play();
			_character.BodyModeStand();
            // A positive direction plays the wind walk clip. Zero or a negative direction falls
            // back to the unarmed walk clip.
            if (_character.direction > 0)
            {
                _character.animator.PlayFromFrame(CAnimation.WALK_WIND, 2);
            }
            else
            {
                _character.animator.PlayFromFrame(CAnimation.WALK_UNARMED, 2);
            }
			SetState(_stateWalk);
		}
	}
	
	public void Idle() {
		if (_character.groundSensor.onGround) {
			_character.dust.Stop();
			_character.BodyModeStand();
            _character.animator.Play(CAnimation.IDLE_WIND);
			SetState(_stateIdle);
			_character.physicalBody.velocity = new Vector2(0f, _character.physicalBody.velocity.y);
			_character.legs.velocity = new Vector2(0f, _character.legs.velocity.y);
		}
	}
	
	public void Jump() {
		// Same ground and lateJump gate as the unarmed jump, but here the state switch comes after
		// the force is applied.
		if (_character.groundSensor.onGround || _character.lateJump) {
			_character.jumpDust.Play();
			_character.dust.Stop();
			_character.BodyModeStand();
			_character.lateJump = false;
			_character.animator.Play(CAnimation.FLY);
			_character.physicalBody.velocity = new Vector2(_character.physicalBody.velocity.x, 0f);
			_character.legs.velocity = new Vector2(_character.legs.velocity.x, 0f);
			_character.legs.AddForce(new Vector2(0f, CSpeed.JUMP_IMPULSE_Y));

			SetState(_stateJump);
		}
	}
	
	public void DoubleJump() { }
	
	public void Fall() {
		_character.dust.Stop();
		_character.BodyModeStand();
        _character.animator.Play(CAnimation.FLY);
		SetState(_stateFall);
	}

	private void SetState(ICharacterState newState) {
		if (_state != null) {
			_state.Dispose();
		}
		_state = newState;
		_state.Init();
	}
	
	public void Bent() { }
	
	public void BentIdle() { }
	
	public void Crouch() { }
	
	public void CrouchIdle() { }

	public void Fire() { }

	public void StopFire() {
		_character.gun.StopFire();
	}

	/// <summary>
	/// DOUBLE_JUMP maps to the single jump state. BENT and BENT_IDLE map to the walk state but play
	/// the idle clip. FALL and any ID not listed map to the fall state.
	/// </summary>
	private void CopyFrom(ICharacterBehavior b) {
		if (b != null && b.state != null) {
			int s = b.state.ID;
			
			if (s == CState.WALK) {
				_state = _stateWalk;
                _character.animator.PlayFromFrame(CAnimation.WALK_WIND, 2);
			} else if (s == CState.FALL) {
				_state = _stateFall;
                _character.animator.Play(CAnimation.IDLE_WIND);
			} else if (s == CState.IDLE) {
				_state = _stateIdle;
                _character.animator.Play(CAnimation.IDLE_WIND);
			} else if (s == CState.JUMP) {
				_state = _stateJump;
				_character.animator.Play(CAnimation.JUMP_UNARMED);
			} else if (s == CState.DOUBLE_JUMP) {
				_state = _stateJump;
				_character.animator.Play (CAnimation.JUMP_UNARMED);
			} else if (s == CState.BENT) {
				_state = _stateWalk;
                _character.animator.Play(CAnimation.IDLE_WIND);
			} else if (s == CState.BENT_IDLE) {
				_state = _stateWalk;
                _character.animator.Play(CAnimation.IDLE_WIND);
			} else {
				_state = _stateFall;
                _character.animator.Play(CAnimation.IDLE_WIND);
			}
		}
	}

	public void Clone() {

	}

	public void Fly() { }

	/// <summary>
	/// Gun fire is stopped before the character turns into a zombie, and a false argument is
	/// ignored.
	/// </summary>
	public void Zombie(bool v) {
		if (v) {
			_character.gun.StopFire();
			_character.ToZombie();
		}
	}

	public void Unzombie() {}

	public void Arme() {
        _character.ToArmed();
	}

	public void Unarme() {
		_character.gun.StopFire();
		_character.ToUnarmed();
	}

	public bool switchable {
		get {
			return true;
		}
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
	
	public bool isWalk {
		get {
			return _state == _stateWalk;
		}
	}
	
	public bool isJump {
		get {
			return _state == _stateJump || _state == _stateFall;
		}
	}
	
	public int ID {
		get {
			return CBehavior.ARMED;
		}
	}

	public bool zombiable {
		get {
			return true;
		}
	}
}
