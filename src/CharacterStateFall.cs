/*
 * Falling state. It counts Update frames since entry, applies the same capped air control as the
 * jump states, and chooses the landing outcome from how long the fall lasted. If the ground sensor
 * already reports ground when Init runs, it switches at once to walk or idle. A mid-air Jump
 * becomes a normal jump when lateJump is set, and a double jump otherwise.
 */
using UnityEngine;

public class CharacterStateFall : ICharacterState 
{
	private ICharacterBehavior _b = null;
	
	/// <summary>
	/// Number of Update calls since Init. It is reset in Init and Dispose so each fall starts at 0.
	/// </summary>
	private int _frames = 0;
	
	public CharacterStateFall( ICharacterBehavior b )
	{
		_b = b;
	}
	
	public void Init()
	{
		_frames = 0;
		_b.character.legs.freezeRotation = true;
		
		// Entering fall while already grounded skips the fall. This calls the state's own Walk or
		// Idle, which forward to the behaviour.
		if( _b.character.groundSensor.onGround )
		{
			if( _b.character.direction != 0 )
			{
				Walk();
			}
			else
			{
				Idle();
			}
		}
	}
	
	public void Kick(){}
	
	public void Push(){}
	
	public void SawHalf()
	{
		_b.SawHalf();
	}
	
	public void UnPush(){}
	
	public void Dispose()
	{
		_frames = 0;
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
	
	public void Fall(){}
	
	public void Idle()
	{
		_b.Idle();
	}
	
	public void Jump()
	{
		if( _b.character.lateJump )
		{
			_b.Jump();
		}
		else
		{
			_b.DoubleJump();
		}
	}
	
	public void Walk()
	{
		_b.Walk();
	}
	
	public void Land()
	{
		// Falls longer than 23 frames go through the landing state. For example, 30 frames lead to
		// Land, while 10 frames go straight to walk or idle with the short landing sound. The
		// count is in frames, so the real time depends on frame rate.
		if( _frames > 23 )
		{
			_b.Land();
		}
		else
		{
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
	}
	
	public void Update()
	{
		_frames++;
	}
	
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
		get{ return CState.FALL;}
	}
}
