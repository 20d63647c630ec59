/*
 * Drives the rough form of a character, which mostly refuses or ignores actions. Many of its
 * methods are empty. Fire, Clone, EnterDoor and InDoor answer with the no sound, and some also
 * play the ROUGH_NO clip. Movement follows the armed pattern: reused state objects are swapped
 * through SetState and rough clips are played. Falling shows the idle clip, though, and there is
 * no double jump. FocusOn subscribes DefineAnimation to the animator's completion event and
 * Dispose removes it; the two must come in pairs for ROUGH_NO to give way to the state's clip once
 * it ends. The gun is cleared on Init and when copying from another form.
 */
using UnityEngine;

public class CharacterBehaviorRough : ICharacterBehavior {
    ICharacter _character;

    /// <summary>
    /// Null until the first SetState. Dispose calls into it without a check.
    /// </summary>
    ICharacterState _state;
    ICharacterState _stateIdle;
    ICharacterState _stateFall;
    ICharacterState _stateWalk;
    ICharacterState _stateCrouch;
    ICharacterState _stateCrouchIdle;
    ICharacterState _stateFly;
    ICharacterState _stateBent;
    ICharacterState _stateBentIdle;
    ICharacterState _stateLanding;
    ICharacterState _stateWalkByCommand;
    ICharacterState _statePush;
    ICharacterState _stateInactive;
    /// <summary>
    /// A second CharacterStateInactive instance, kept apart from _stateInactive by reference.
    /// </summary>
    ICharacterState _stateFrozen;
    ICharacterState _stateFrozenWalk;
    ICharacterState _statePushWalk;
    ICharacterState _stateJump;

    public CharacterBehaviorRough( ICharacter character )
    {
        _character = character;
        _stateIdle = new CharacterStateIdle( this );
        _stateFall = new CharacterStateFall( this );
        _stateWalk = new CharacterStateWalkRough( this );
        _stateCrouch = new CharacterStateCrouch( this );
        _stateCrouchIdle = new CharacterStateCrouchIdle( this );
        _stateFly = new CharacterStateFly( this );
        _stateBent = new CharacterStateBent( this );
        _stateBentIdle = new CharacterStateBentIdle( this );
        _stateLanding = new CharacterStateLanding( this );
        _stateWalkByCommand = new CharacterStateWalkByCommand( this );
        _statePush = new CharacterStatePush( this );
        _stateInactive = new CharacterStateInactive( this );
        _stateFrozen = new CharacterStateInactive( this );
        _stateFrozenWalk = new CharacterStateRoughFrozenWalk( this );
        _statePushWalk = new CharacterStatePushWalk( this );
        _stateJump = new CharacterStateRoughJump( this );
    }

    public void Lay()
    {

    }

    public void StandUp()
    {

    }

    public void KickBent()
    {

    }

    public void SawHalf()
    {

    }

    public void Kick()
    {
        
    }

    public void Dispose()
    {
        // Removes the handler added by FocusOn. Removing a handler that was never added leaves the
        // event unchanged.
        _character.animator.AnimationCompleted -= DefineAnimation;
        _state.Dispose();
    }

    public void FocusOn()
    {
        // Each call adds another subscription, so calling FocusOn twice without Dispose makes
        // DefineAnimation run twice per completed clip.
        _character.animator.AnimationCompleted += DefineAnimation;
        SoundManager.instance.Play( SoundManager.instance.dumbSound, false, 0.5f, 32 );
    }

    public void EnterDoor()
    {
        SoundManager.instance.Play( SoundManager.instance.no, false, 0.5f, 32 );
    }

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
    /// There is no landing state; it goes straight to Walk or Idle. Both need ground contact, so a
    /// landing reported in the air leaves the state as it was.
    /// </summary>
    public void Land()
    {
        if ( _character.direction != 0 )
        {
            Walk();
        }
        else
        {
            Idle();
        }
    }

    public void OnFrozenFloor()
    {
        _character.dust.Stop();
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        SetState( _stateFrozenWalk );
        _character.animator.Play( CAnimation.FROZEN_WALK_ROUGH );
        _character.animator.Stop();
    }

    public void Wind()
    {

    }

    /// <summary>
    /// Unlike the armed form, only the legs lose horizontal speed; the physical body keeps its
    /// velocity. The idle clip is shown, not a push clip.
    /// </summary>
    public void Push()
    {
        SoundManager.instance.Play( SoundManager.instance.dumbJumpSound, false, 0.5f, 32 );
        _character.dust.Stop();
        _character.animator.Play( CAnimation.IDLE_ROUGH );
        SetState( _statePush );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
    }

    public void PushWalk()
    {
        if ( _character.groundSensor.onGround )
        {
			_character.dust.Play();
            _character.animator.Play( CAnimation.ROUGH_PUSH_WALK );
            SetState( _statePushWalk );
        }
    }

    /// <summary>
    /// Walk and Idle need ground contact, so leaving frozen floor in the air only plays the sound.
    /// </summary>
    public void OnFrozenFloorExit()
    {
        SoundManager.instance.Play( SoundManager.instance.dumbJumpSound, false, 0.5f, 32 );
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
    /// Unlike the armed form, firing is not stopped. The frozen state is set before the character
    /// is told to freeze.
    /// </summary>
    public void Freeze()
    {
        _character.dust.Stop();
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        SetState( _stateFrozen );
        _character.animator.Play( CAnimation.FROZEN_ROUGH );
        _character.animator.Stop();
        _character.Freeze();
    }

    /// <summary>
    /// Never enters the door. The no sound always plays, while the head-shake clip plays only when
    /// the hero is idle.
    /// </summary>
    public void InDoor( Vector3 to )
    {
        if ( _state == _stateIdle )
        {
            _character.animator.Play( CAnimation.ROUGH_NO );
        }
        SoundManager.instance.Play( SoundManager.instance.no, false, 0.5f, 32 );
    }

    public void OutDoor()
    {

    }

    public void IdleInDoor()
    {
    }

    public void Inactive()
    {
        _character.dust.Stop();
        SetState( _stateInactive );
        _character.animator.Play( CAnimation.IDLE_ROUGH );
        _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
        _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
    }

    public void Fly()
    {

    }

    /// <summary>
    /// Clears the gun before falling. Fall sets the state, so no separate SetState is needed.
    /// </summary>
    public void Init()
    {
        _character.SetGun( GunProps.GunType.none, 0, 0, 0, 0, 0 );
        _character.sprite.SortingOrder = 3;
        Fall();
    }

    /// <summary>
    /// When behavior or its state is null nothing is set, including the gun, which stays as it was.
    /// </summary>
    public void Init( ICharacterBehavior behavior )
    {
        CopyFrom( behavior );
        _character.sprite.SortingOrder = 3;
    }

    /// <summary>
    /// The gun is cleared only when there is a source state. Jump and double-jump IDs become
    /// falling, since this form keeps no jump state. UNZOMBIE also maps to idle.
    /// </summary>
    void CopyFrom( ICharacterBehavior b ) 
    {
		if ( b != null && b.state != null )
		{
			_character.SetGun( GunProps.GunType.none, 0, 0, 0, 0, 0 );
			int stateID = b.state.ID;
			if ( stateID == CState.WALK )
			{
				SetState( _stateWalk );
				_character.animator.PlayFromFrame( CAnimation.WALK_ROUGH, 2 );
			}
			else if ( stateID == CState.FALL )
			{
				// FALL and the default branch show IDLE_ROUGH, matching Fall. The jump IDs keep
				// the fall state but show JUMP_ROUGH.
				SetState( _stateFall );
				_character.animator.Play( CAnimation.IDLE_ROUGH );
			}
			else if ( stateID == CState.IDLE || stateID == CState.UNZOMBIE )
			{
				SetState( _stateIdle );
				_character.animator.Play( CAnimation.IDLE_ROUGH );
			}
			else if ( stateID == CState.JUMP )
			{
				SetState( _stateFall );
				_character.animator.Play( CAnimation.JUMP_ROUGH );
			}
			else if ( stateID == CState.DOUBLE_JUMP )
			{
				SetState( _stateFall );
				_character.animator.Play( CAnimation.JUMP_ROUGH );
			}
			else
			{
				SetState( _stateFall );
				_character.animator.Play( CAnimation.IDLE_ROUGH );
			}
		}
    }

    /// <summary>
    /// Once the ROUGH_NO head-shake finishes, the clip that fits the current state is restored.
    /// Other clips ending are ignored.
    /// </summary>
    void DefineAnimation( tk2dSpriteAnimator a, tk2dSpriteAnimationClip c )
    {
        if ( c.name == CAnimation.ROUGH_NO )
        {
            if ( _state == _stateIdle || _state == _stateFall || _state == _statePush )
            {
                _character.animator.Play( CAnimation.IDLE_ROUGH );
            }
            else if ( _state == _stateWalk || _state == _stateWalkByCommand )
            {
                _character.animator.Play( CAnimation.WALK_ROUGH );
            }
            else if ( _state == _statePushWalk )
            {
                _character.animator.Play( CAnimation.ROUGH_PUSH_WALK );
            }
            else {
                _character.animator.Play( CAnimation.IDLE_ROUGH );
            }
        }
    }

    /// <summary>
    /// Plays the walk clip from its start, where the armed form starts at frame 2.
    /// </summary>
    public void Walk()
    {
        if ( _character.groundSensor.onGround )
        {
			_character.dust.Play();
            _character.BodyModeStand();
			_character.animator.Play( CAnimation.WALK_ROUGH );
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
            _character.animator.Play( CAnimation.IDLE_ROUGH );
            _character.physicalBody.velocity = new Vector2( 0, _character.physicalBody.velocity.y );
            _character.legs.velocity = new Vector2( 0, _character.legs.velocity.y );
        }
    }

    /// <summary>
    /// Same guard and impulse as the armed jump, but it enters the rough jump state. isJump does
    /// not count that state.
    /// </summary>
    public void Jump()
    {
        if ( _character.groundSensor.onGround || _character.lateJump )
        {
            _character.jumpDust.Play();
            _character.dust.Stop();
            _character.lateJump = false;
            _character.animator.Play( CAnimation.JUMP_ROUGH );
            SetState( _stateJump );
            _character.physicalBody.velocity = new Vector2( _character.physicalBody.velocity.x, 0 );
            _character.legs.velocity = new Vector2( _character.legs.velocity.x, 0 );
            _character.physicalBody.AddForce( new Vector2( 0, CSpeed.JUMP_IMPULSE_Y ) );
        }
    }

    public void DoubleJump()
    {
    }

    /// <summary>
    /// Falling has no clip of its own and shows IDLE_ROUGH.
    /// </summary>
    public void Fall()
    {
        _character.dust.Stop();
        _character.BodyModeStand();
        SetState( _stateFall );
        _character.animator.Play( CAnimation.IDLE_ROUGH );
    }

    public void Bent()
    {
        _character.dust.Play();
        _character.BodyModeBent();
        _character.animator.Play( CAnimation.BENT_ROUGH );
        SetState( _stateBent );
    }

    public void BentIdle()
    {
        _character.dust.Stop();
        _character.BodyModeBent();
        _character.animator.Play( CAnimation.BENT_IDLE_ROUGH );
        SetState( _stateBentIdle );
        _character.legs.velocity = new Vector2( _character.legs.velocity.x, 0 );
        _character.physicalBody.velocity = new Vector2( _character.physicalBody.velocity.x, 0 );
    }

    /// <summary>
    /// StopFire is empty in this form, so that call has no effect.
    /// </summary>
    public void Crouch()
    {
        _character.dust.Stop();
        StopFire();
        _character.BodyModeCrouch();
        _character.animator.Play( CAnimation.CROUCH_ROUGH );
        SetState( _stateCrouch );
    }

    public void CrouchIdle()
    {
        _character.dust.Stop();
        StopFire();
        _character.BodyModeCrouch();
        _character.animator.Play( CAnimation.CROUCH_IDLE_ROUGH );
        SetState( _stateCrouchIdle );
        _character.legs.velocity = new Vector2( _character.legs.velocity.x, 0 );
        _character.physicalBody.velocity = new Vector2( _character.physicalBody.velocity.x, 0 );
    }

    /// <summary>
    /// Plays ROUGH_NO. DefineAnimation swaps it for the state's own clip when it completes,
    /// provided FocusOn subscribed it.
    /// </summary>
    public void Fire()
    {
        SoundManager.instance.Play( SoundManager.instance.no, false, 0.5f, 32 );
        _character.animator.Play( CAnimation.ROUGH_NO );
    }

    public void StopFire()
    {

    }

    public void Clone()
    {
        SoundManager.instance.Play( SoundManager.instance.no, false, 0.5f, 32 );
        _character.animator.Play( CAnimation.ROUGH_NO );
    }

    /// <summary>
    /// Only true has an effect. Unlike the armed form, the legs' kinematic flag is not touched and
    /// firing is not stopped.
    /// </summary>
    public void Zombie( bool v )
    {
        if ( v )
        {
            _character.ToZombie();
        }
    }

    public void Unzombie()
    {

    }

    public void Arme()
    {

    }

    public void Unarme()
    {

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
    /// Only the fall state counts; while in _stateJump, entered by Jump, this returns false.
    /// </summary>
    public bool isJump
    {
        get
        {
            return _state == _stateFall;
        }
    }

    public int ID
    {
        get
        {
            return CBehavior.ROUGH;
        }
    }

    public bool zombiable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Always true, so this form never blocks a switch, even while inactive or frozen.
    /// </summary>
    public bool switchable
    {
        get
        {
            return true;
        }
    }
}
