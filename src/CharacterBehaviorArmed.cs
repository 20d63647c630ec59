/*
 * Drives the armed form of a character as a state machine whose state objects are built once in
 * the constructor and reused. Each action method checks its own guard, usually ground contact. It
 * then stops or starts dust, swaps the current state through SetState and plays the matching armed
 * clip. Many also clear one velocity axis on both the physical body and the legs so the two move
 * together. SetState disposes the outgoing state before calling Init on the incoming one. A form
 * change enters through Init(behavior), which maps the other form's state across, and switchable
 * tells callers whether a change is allowed right now.
 */
using UnityEngine;


public class CharacterBehaviorArmed : ICharacterBehavior {

    ICharacter _character;

    /// <summary>
    /// The active state. It is null until the first SetState, so Dispose and FrozenIdle must not
    /// run before Init or a CopyFrom that actually set a state.
    /// </summary>
    ICharacterState _state;
    ICharacterState _stateIdle;
    ICharacterState _stateFall;
    ICharacterState _stateWalk;
    ICharacterState _stateJump;
    ICharacterState _stateDoubleJump;
    ICharacterState _stateCrouch;
    ICharacterState _stateCrouchIdle;
    ICharacterState _stateInactive;
    ICharacterState _stateBent;
    ICharacterState _stateBentIdle;
    ICharacterState _stateFly;
    ICharacterState _stateWalkByCommand;
    /// <summary>
    /// A second CharacterStateInactive instance, distinct from _stateInactive in every reference
    /// comparison in this class.
    /// </summary>
    ICharacterState _stateFrozen;
    ICharacterState _stateFrozenWalk;
    ICharacterState _stateWalkWind;
    ICharacterState _stateIdleWind;
    ICharacterState _stateJumpWind;
    ICharacterState _stateLanding;
    ICharacterState _statePush;
    ICharacterState _statePushWalk;
    ICharacterState _stateKick;
    ICharacterState _stateKickBent;
    ICharacterState _stateLay;
    ICharacterState _stateStandUp;

    /// <summary>
    /// A frozen hero is inert, as inactive, until something outside handles OnFreeze.
    /// </summary>
    public CharacterBehaviorArmed( ICharacter character )
    {
        _character = character;
        _stateIdle = new CharacterStateIdle( this );
        _stateFall = new CharacterStateFall( this );
        _stateWalk = new CharacterStateWalk( this );
        _stateWalkWind = new CharacterStateWalkWind( this );
        _stateJump = new CharacterStateJump( this );
        _stateDoubleJump = new CharacterStateDoubleJump( this );
        _stateCrouch = new CharacterStateCrouch( this );
        _stateCrouchIdle = new CharacterStateCrouchIdle( this );
        _stateInactive = new CharacterStateInactive( this );
        _stateBent = new CharacterStateBent( this );
        _stateBentIdle = new CharacterStateBentIdle( this );
        _stateFly = new CharacterStateFly( this );
        _stateWalkByCommand = new CharacterStateWalkByCommand( this );
        _stateFrozen = new CharacterStateInactive( this );
        _stateFrozenWalk = new CharacterStateRoughFrozenWalk( this );
        _stateIdleWind = new CharacterStateIdleWind( this );
        _stateJumpWind = new CharacterStateJumpWind( this );
        _stateLanding = new CharacterStateLanding( this );
        _statePush = new CharacterStatePush( this );
        _statePushWalk = new CharacterStatePushWalk( this );
        _stateKick = new CharacterStateKick( this );
        _stateKickBent = new CharacterStateKickBent( this );
		_stateLay = new CharacterStateLay( this );
		_stateStandUp = new CharacterStateStandUp( this );
    }

    public void Dispose()
    {
        _state.Dispose();
    }

    public void SawHalf()
    {
        // Spawns a separate legs object at the hero's position and scale, so it faces the same
        // way, and sets it moving before the character itself is cut.
        GameObject sawedLegs = Gameplay.instance.AddGameobject("characterSawedLegs");
        sawedLegs.transform.localPosition = _character.position;
        sawedLegs.transform.localScale = _character.scale;
        sawedLegs.GetComponent<CharacterSawedLegs>().Move();

        _character.SawHalf();
    }

    public void FocusOn()
    {
    }

    /// <summary>
    /// The outgoing state is disposed before the new one is initialized. Passing the state that is
    /// already current disposes it and then initializes it again.
    /// </summary>
    private void SetState( ICharacterState newState )
    {
        if ( _state != null )
        {
            _state.Dispose();
        }
        _state = newState;
        _state.Init();
    }

    /// <summary>
    /// Only works on the ground. Horizontal speed of body and legs is zeroed while vertical speed
    /// is kept, so the kick happens in place. Body mode is reset to standing first.
    /// </summary>
    public void Kick()
    {
        if ( _character.groundSensor.onGround )
        {
            _character.dust.Stop();
            _character.BodyModeStand();
            SetState( _stateKick );
            _character.animator.Play( CAnimation.KICK_ARMED );
            _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
            _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        }
    }

    /// <summary>
    /// Like Kick, but the body mode is left as it is, so a bent hero kicks while staying bent.
    /// </summary>
    public void KickBent()
    {
        if ( _character.groundSensor.onGround )
        {
            _character.dust.Stop();
            SetState( _stateKickBent );
            _character.animator.Play( CAnimation.KICK_ARMED_BENT );
            _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
            _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        }
    }

    /// <summary>
    /// Has no ground check. Any firing is stopped and horizontal motion zeroed before the landing
    /// state starts.
    /// </summary>
    public void Land()
    {
        _character.jumpDust.Play();
        StopFire();
        SetState( _stateLanding );
        _character.animator.Play( CAnimation.LANDING_ARMED );
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
    }

    public void EnterDoor()
    {
        _character.EnterDoor();
    }

    public void InDoor( Vector3 to )
    {
        StopFire();
        _character.dust.Play();
        // OutDoor sets the sorting order back to 3.
        _character.sprite.SortingOrder = 1;
        // The cast reaches WalkTo, which is called before SetState, so the target is already set
        // when the state's Init runs.
        CharacterStateWalkByCommand commandState = _stateWalkByCommand as CharacterStateWalkByCommand;
        // Faces toward the target. With position.x 5 and to.x 3 the direction is -1 and the sprite
        // is flipped left. Equal x counts as right (1).
        float direction = _character.position.x > to.x ? -1 : 1;
        _character.scale = new Vector3( direction, 1, 1 );
        commandState.WalkTo( to );
        SetState( _stateWalkByCommand );
        _character.animator.PlayFromFrame( CAnimation.WALK_ARMED, 2 );
    }

    /// <summary>
    /// Restores the sorting order and faces the held direction, keeping the old facing when
    /// direction is 0. On the ground, direction 0 gives Idle and anything else gives Walk. In the
    /// air it falls.
    /// </summary>
    public void OutDoor()
    {
        _character.sprite.SortingOrder = 3;
        if ( _character.direction != 0 )
        {
            _character.scale = new Vector3( _character.direction, 1, 1 );
        }
        if ( _character.groundSensor.onGround )
        {
            if ( _character.direction == 0 )
            {
                Idle();
            }
            else
            {
                Walk();
            }
        }
        else
        {
            Fall();
        }
    }

    /// <summary>
    /// Plays the idle clip but enters the inactive state, which switchable reports as not
    /// switchable.
    /// </summary>
    public void Inactive()
    {
        StopFire();
        _character.dust.Stop();
        SetState( _stateInactive );
        _character.animator.Play( CAnimation.IDLE_ARMED );
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
    }

    public void OnFrozenFloor()
    {
        _character.dust.Stop();
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        SetState( _stateFrozenWalk );
        // The clip is stopped right after it starts, so the frozen-walk pose does not animate on
        // its own.
        _character.animator.Play( CAnimation.FROZEN_WALK );
        _character.animator.Stop();
    }

    /// <summary>
    /// Walk and Idle both require ground contact, so leaving frozen floor in the air plays the
    /// sound but keeps the current state.
    /// </summary>
    public void OnFrozenFloorExit()
    {
        SoundManager.instance.Play( SoundManager.instance.sigh, false, 0.2f, 32 );
        if ( _character.direction != 0 )
        {
            Walk();
        }
        else
        {
            Idle();
        }
    }

    /// <summary>
    /// Re-runs Init on the current state without disposing or replacing it.
    /// </summary>
    public void FrozenIdle()
    {
        StopFire();
        _character.dust.Stop();
        _state.Init();
    }

    /// <summary>
    /// Firing and horizontal motion are stopped, then the frozen state is entered before the
    /// character itself is told to freeze.
    /// </summary>
    public void Freeze()
    {
        StopFire();
        _character.dust.Stop();
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        SetState( _stateFrozen );
        _character.animator.Play( CAnimation.FROZEN );
        _character.animator.Stop();
        _character.Freeze();
    }

    public void Wind()
    {
        _character.ToWind();
    }

    public void Unwind()
    {
    }

    /// <summary>
    /// Has no ground check, unlike PushWalk. The push clip starts before the state changes.
    /// </summary>
    public void Push()
    {
        _character.dust.Stop();
        _character.animator.Play( CAnimation.PUSH );
        SetState( _statePush );
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
    }

    /// <summary>
    /// Keeps the current velocity and only swaps the clip and the state.
    /// </summary>
    public void PushWalk()
    {
        if ( _character.groundSensor.onGround )
        {
			_character.dust.Play();
            _character.animator.Play( CAnimation.PUSH_WALK );
            SetState( _statePushWalk );
        }
    }

    /// <summary>
    /// SetState(_stateFall) followed by Fall() initializes the fall state, disposes it and
    /// initializes it again.
    /// </summary>
    public void Init()
    {
        _character.sprite.SortingOrder = 3;
        SetState( _stateFall );
        Fall();
    }

    /// <summary>
    /// If behavior or its state is null, CopyFrom sets nothing and _state keeps its previous value,
    /// which is null on a fresh instance.
    /// </summary>
    public void Init( ICharacterBehavior behavior )
    {
        CopyFrom( behavior );
        _character.sprite.SortingOrder = 3;
    }

    public void Smash()
    {

    }

    /// <summary>
    /// Velocity is left as it is. The walk clip starts at frame 2, the same frame InDoor and
    /// CopyFrom use.
    /// </summary>
    public void Walk()
    {
        if ( _character.groundSensor.onGround )
        {
            _character.dust.Play();
            _character.BodyModeStand();
            _character.animator.PlayFromFrame( CAnimation.WALK_ARMED, 2 );
            SetState( _stateWalk );
        }
    }

    public void Idle()
    {
        if ( _character.groundSensor.onGround )
        {
			_character.dust.Stop();
            _character.BodyModeStand();
            SetState( _stateIdle );
            _character.animator.Play( CAnimation.IDLE_ARMED );
            _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
            _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        }
    }

    /// <summary>
    /// lateJump allows one jump shortly after leaving the ground and is consumed here. Vertical
    /// speed is zeroed first so the upward jump force always gives the same height, whether the
    /// hero was rising or falling.
    /// </summary>
    public void Jump()
    {
        if ( _character.groundSensor.onGround || _character.lateJump )
        {
            _character.jumpDust.Play();
            _character.dust.Stop();
            _character.lateJump = false;
            _character.animator.Play( CAnimation.JUMP_ARMED );
            SetState( _stateJump );
            _character.physicalBody.velocity = new Vector2( _character.physicalBody.velocity.x, 0 );
            _character.legs.velocity = new Vector2( _character.legs.velocity.x, 0 );
            _character.physicalBody.AddForce( new Vector2( 0, CSpeed.JUMP_IMPULSE_Y ) );
        }
    }

    /// <summary>
    /// Consumes the doubleJump flag. Vertical speed is zeroed on legs and body before the same
    /// impulse as Jump, so the second jump rises as high as the first whatever the current motion.
    /// </summary>
    public void DoubleJump()
    {
        if ( _character.doubleJump )
        {
            _character.jumpDust.Play();
            _character.dust.Stop();
            _character.doubleJump = false;
            _character.animator.Play( CAnimation.DOUBLE_JUMP_ARMED );
            SetState( _stateDoubleJump );
            _character.legs.velocity = new Vector2( _character.legs.velocity.x, 0 );
            _character.physicalBody.velocity = new Vector2( _character.physicalBody.velocity.x, 0 );
            _character.physicalBody.AddForce( new Vector2( 0, CSpeed.JUMP_IMPULSE_Y ) );
        }
    }

    public void Fall()
    {
        _character.dust.Stop();
        _character.BodyModeStand();
        _character.animator.Play( CAnimation.FALL_ARMED );
        SetState( _stateFall );
    }

    /// <summary>
    /// Bent keeps dust running for movement, while BentIdle stops it. BentIdle also zeroes vertical
    /// speed, not horizontal, on legs and body.
    /// </summary>
    public void Bent()
    {
        _character.dust.Play();
        _character.BodyModeBent();
        SetState( _stateBent );
        _character.animator.Play( CAnimation.BENT_ARMED );
    }

    public void BentIdle()
    {
        _character.dust.Stop();
        _character.BodyModeBent();
        SetState( _stateBentIdle );
        _character.animator.Play( CAnimation.BENT_IDLE_ARMED );
        _character.legs.velocity = new Vector2( _character.legs.velocity.x, 0 );
        _character.physicalBody.velocity = new Vector2( _character.physicalBody.velocity.x, 0 );
    }

    public void Crouch()
    {
        StopFire();
        _character.dust.Stop();
        _character.BodyModeCrouch();
        _character.animator.Play( CAnimation.CROUCH );
        SetState( _stateCrouch );
    }

    /// <summary>
    /// If the crouch-down clip is still the current one, it is stopped where it is, holding that
    /// pose, instead of switching to the crouch-idle clip.
    /// </summary>
    public void CrouchIdle()
    {
        if ( _character.animator.CurrentClip.name == CAnimation.CROUCH )
        {
            _character.animator.Stop();
        }
        else
        {
            _character.animator.Play( CAnimation.CROUCH_IDLE );
        }
        StopFire();
        _character.dust.Stop();
        _character.BodyModeCrouch();
        SetState( _stateCrouchIdle );
        _character.legs.velocity = new Vector2( _character.legs.velocity.x, 0 );
        _character.physicalBody.velocity = new Vector2( _character.physicalBody.velocity.x, 0 );
    }

    /// <summary>
    /// Firing is left entirely to the gun, and the state does not change.
    /// </summary>
    public void Fire()
    {
        _character.gun.Fire();
    }

    public void StopFire()
    {
        _character.gun.StopFire();
    }

    /// <summary>
    /// Maps the other form's state ID to the nearest armed state and clip. IDs not listed,
    /// including null input, fall back to falling; when b or its state is null nothing is set at
    /// all. FALL_WIND keeps the fall state but plays the fly clip.
    /// </summary>
    void CopyFrom( ICharacterBehavior b ) 
    {
        if ( b != null && b.state != null )
        {
            int stateID = b.state.ID;
            if ( stateID == CState.WALK )
            {
                SetState( _stateWalk );
                _character.animator.PlayFromFrame( CAnimation.WALK_ARMED, 2 );
            }
            else if ( stateID == CState.FALL )
            {
                SetState( _stateFall );
                _character.animator.Play( CAnimation.FALL_ARMED );
            }
            else if ( stateID == CState.IDLE )
            {
                SetState( _stateIdle );
                _character.animator.Play( CAnimation.IDLE_ARMED );
            }
            else if ( stateID == CState.JUMP )
            {
                SetState( _stateJump );
                _character.animator.Play( CAnimation.JUMP_ARMED );
            }
            else if ( stateID == CState.DOUBLE_JUMP )
            {
                SetState( _stateDoubleJump );
                _character.animator.Play( CAnimation.DOUBLE_JUMP_ARMED );
            }
            else if ( stateID == CState.BENT )
            {
                SetState( _stateBent );
                _character.animator.Play( CAnimation.BENT_ARMED );
            }
            else if ( stateID == CState.BENT_IDLE )
            {
                SetState( _stateBentIdle );
                _character.animator.Play( CAnimation.BENT_IDLE_ARMED );
            }
            else if ( stateID == CState.FALL_WIND )
            {
                SetState( _stateFall );
                _character.animator.Play( CAnimation.FLY );
            }
            else
            {
                SetState( _stateFall );
                _character.animator.Play( CAnimation.FALL_ARMED );
            }
        }
    }

    /// <summary>
    /// Handled entirely by the gun.
    /// </summary>
    public void Clone()
    {
        _character.gun.Clone();
    }

    /// <summary>
    /// The legs become kinematic, so physics stops moving them. Zombie(true) sets them back to
    /// non-kinematic.
    /// </summary>
    public void Fly()
    {
        StopFire();
        SetState( _stateFly );
        _character.animator.Play( CAnimation.FLY );
        _character.legs.isKinematic = true;
    }

    /// <summary>
    /// Only true has an effect; false does nothing.
    /// </summary>
    public void Zombie( bool v )
    {
        if ( v )
        {
            StopFire();
            _character.ToZombie();
            _character.legs.isKinematic = false;
        }
    }

    public void Unzombie()
    {

    }

    public void Arme()
    {

    }

    /// <summary>
    /// The clip starts before the state, and velocity is left untouched. StandUp works the same
    /// way.
    /// </summary>
    public void Lay()
    {
        _character.animator.Play( CAnimation.LAY );
        SetState( _stateLay );
    }

    public void StandUp()
    {
        _character.animator.Play( CAnimation.STANDUP );
        SetState( _stateStandUp );
	}

    /// <summary>
    /// Stops firing before the character swaps to the unarmed form.
    /// </summary>
    public void Unarme()
    {
        StopFire();
        _character.ToUnarmed();
    }

    /// <summary>
    /// Compares by reference, so it is false only in _stateInactive or _stateWalkByCommand. The
    /// frozen state still returns true.
    /// </summary>
    public bool switchable
    {
        get
        {
            return _state != _stateInactive && _state != _stateWalkByCommand;
        }
    }

    public ICharacterState state
    {
        get
        {
            return _state;
        }
    }

    public ICharacter character
    {
        get
        {
            return _character;
        }
    }

    public bool isWalk
    {
        get
        {
            return _state == _stateWalk;
        }
    }

    /// <summary>
    /// Counts falling as jumping. The double-jump state is not included.
    /// </summary>
    public bool isJump
    {
        get
        {
            return _state == _stateJump || _state == _stateFall;
        }
    }

    public int ID
    {
        get
        {
            return CBehavior.ARMED;
        }
    }

    public bool zombiable
    {
        get
        {
            return true;
        }
    }
}
