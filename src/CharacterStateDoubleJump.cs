/*
 * Second-jump airborne state. Init plays the jump sound and freezes leg rotation. Update hands
 * over to falling once vertical velocity turns negative, and FixedUpdate applies capped air
 * control. Landing returns to walk or idle depending on direction, and a further Jump is ignored
 * here.
 */
using UnityEngine;

public class CharacterStateDoubleJump : ICharacterState 
{	
	private ICharacterBehavior _b = null;
	
	public CharacterStateDoubleJump( ICharacterBehavior b )
	{
		_b = b;
	}
	
	public void Init()
	{
		SoundManager.instance.Play( SoundManager.instance.jump, false, 0.05f, 32 );
		_b.character.legs.freezeRotation = true;
	}
	
	public void Push(){}
	
	public void Kick(){}
	
	public void SawHalf()
	{
		_b.SawHalf();
	}
	
	public void UnPush(){}
	
	public void Dispose(){}
	
	public void Land()
	{
		// Lands straight into walk or idle and plays no landing sound, unlike the jump and fall
		// states.
		if( _b.character.direction != 0 )
		{
			_b.Walk();
		}
		else
		{
			_b.Idle();
		}
	}
	
	public void Inactive()
	{
		_b.Inactive();
	}
	
	public void Clone()
	{
		_b.Clone();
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
	
	public void Fall()
	{
		_b.Fall();
	}
	
	public void Idle(){}
	
	public void Jump(){}
	
	public void Walk()
	{
		_b.Walk();
	}
	
	public void Update()
	{
		if( _b.character.physicalBody.velocity.y < 0f )
		{
			// Calls this state's own Fall, which forwards to the behaviour, as soon as the rise
			// ends.
			Fall();
		}
	}
	
	/// <summary>
	/// Air control: a constant AIR_IMPACT force, with horizontal speed clamped to ±MAX_AIR_SPEED
	/// afterwards, so the force cannot build speed past the cap.
	/// </summary>
	public void FixedUpdate()
	{
		if( _b.character.direction != 0 )
		{
			// The force is added on every physics step while direction is nonzero, so speed keeps
			// growing until the clamp below.
			_b.character.physicalBody.AddForce( new Vector2( CSpeed.AIR_IMPACT * _b.character.direction, 0f ) );
		}
		
		// Example: with MAX_AIR_SPEED at 5, a velocity.x of 6.2 becomes 5. Vertical speed is kept.
		if( _b.character.physicalBody.velocity.x > CSpeed.MAX_AIR_SPEED )
		{
			_b.character.physicalBody.velocity = new Vector2( CSpeed.MAX_AIR_SPEED, _b.character.physicalBody.velocity.y );
		}
		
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
		get{ return CState.DOUBLE_JUMP;}
	}
}
