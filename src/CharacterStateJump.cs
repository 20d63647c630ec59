/*
 * First-jump airborne state. Init plays the jump sound and Update switches to falling when
 * vertical velocity turns negative. FixedUpdate applies the same capped air control as falling. A
 * second Jump asks for the double jump, and landing returns to walk or idle depending on direction
 * and plays the landing sound.
 */
using UnityEngine;

public class CharacterStateJump : ICharacterState 
{	
	private ICharacterBehavior _b = null;
	
	public CharacterStateJump( ICharacterBehavior b )
	{
		_b = b;
	}
	
	public void Init()
	{
		SoundManager.instance.PlayReverb( SoundManager.instance.jump, false, 0.1f );
		_b.character.legs.freezeRotation = true;
	}
	
	public void Kick(){}
	
	public void SawHalf()
	{
		_b.SawHalf();
	}
	
	public void Push(){}
	
	public void UnPush(){}
	
	public void Dispose(){}
	
	public void Inactive()
	{
		_b.Inactive();
	}
	
	public void Clone()
	{
		_b.Clone();
	}
	
	public void Land()
	{
		// Direction alone picks the next state, so landing from a jump skips the landing state
		// that a long fall uses.
		if( _b.character.direction != 0 )
		{
			_b.Walk();
		}
		else
		{
			_b.Idle();
		}
		
		SoundManager.instance.Play( SoundManager.instance.jumpSound, false, 0.075f, 32 );
	}
	
	public void Fire()
	{
		_b.Fire();
	}
	
	public void StopFire()
	{
		_b.StopFire();
	}
	
	public void Hit()
	{
		_b.character.Remove();
	}
	
	/// <summary>
	/// Ignored, because Update makes the switch to falling once velocity.y drops below 0.
	/// </summary>
	public void Fall(){}
	
	public void Idle(){}
	
	public void Jump()
	{
		// Jumping again in mid-air goes to the double-jump state.
		_b.DoubleJump();
	}
	
	public void Walk()
	{
		_b.Walk();
	}
	
	public void Update()
	{
		if( _b.character.physicalBody.velocity.y < 0f )
		{
			// Calls the behaviour directly, while the double-jump state goes through its own Fall.
			// Both end at the behaviour's Fall.
			_b.Fall();
		}
	}
	
	/// <summary>
	/// Same air control as fall: an AIR_IMPACT force, with horizontal speed clamped to
	/// ±MAX_AIR_SPEED.
	/// </summary>
	public void FixedUpdate()
	{
		if( _b.character.direction != 0 )
		{
			_b.character.physicalBody.AddForce( new Vector2( CSpeed.AIR_IMPACT * _b.character.direction, 0f ) );
		}
		
		if( _b.character.physicalBody.velocity.x > CSpeed.MAX_AIR_SPEED )
		{
			_b.character.physicalBody.velocity = new Vector2( CSpeed.MAX_AIR_SPEED, _b.character.physicalBody.velocity.y );
		}
		
		// Example: with MAX_AIR_SPEED at 5, a velocity.x of -7 is set to -5 and vertical speed is
		// unchanged.
		if( _b.character.physicalBody.velocity.x < -CSpeed.MAX_AIR_SPEED )
		{
			_b.character.physicalBody.velocity = new Vector2( -CSpeed.MAX_AIR_SPEED, _b.character.physicalBody.velocity.y );
		}
	}
	
	public void Freeze()
	{
		_b.Freeze();
	}
	
	public void Turn( Vector3 scale )
	{
		_b.character.scale = scale;
	}
	
	public void OnFrozenFloor()
	{
		_b.OnFrozenFloor();
	}
	
	public void OnFrozenFloorExit(){}

	public void OnWindAreaEnter(){}

	public void OnWindAreaExit(){}
	
	public int ID
	{
		get{ return CState.JUMP;}
	}
}
