/*
 * Pushing state. Init freezes leg rotation, Walk continues into push-walk, and UnPush returns to
 * idle or walk depending on direction. FixedUpdate zeroes leg spin on every physics step. Jumping,
 * firing, kicking and falling are ignored while pushing.
 */
using UnityEngine;

public class CharacterStatePush : ICharacterState
{
	private ICharacterBehavior _b = null;
	
	public CharacterStatePush( ICharacterBehavior b )
	{
		this._b = b;
	}

	public void Init()
	{
		_b.character.legs.freezeRotation = true;
	}
	
	public void Dispose()
	{
		
	}
	
	public void Kick()
	{
		
	}
	
	public void Land()
	{
		
	}
	
	public void Push()
	{
		
	}
	
	public void UnPush()
	{
		// Direction 0 leads to idle when the push ends; any other value leads to walk.
		if( _b.character.direction == 0 )
		{
			_b.Idle();
		}
		else
		{
			_b.Walk();
		}
	}
	
	public void Inactive()
	{
		_b.Inactive();
	}
	
	public void Clone()
	{
		
	}
	
	public void Fire()
	{
		
	}
	
	public void StopFire()
	{
		
	}
	
	public void Hit()
	{
		_b.character.Remove();
	}
	
	public void Fall()
	{
		
	}
	
	public void Idle()
	{
		
	}
	
	public void Jump()
	{
		
	}
	
	public void Walk()
	{		
		// Walking while pushing goes to PushWalk rather than to plain Walk.
		_b.PushWalk();
	}
	
	public void Update()
	{
		
	}
	
	public void FixedUpdate()
	{
		_b.character.legs.angularVelocity = 0f;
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

	public void SawHalf()
	{
		_b.SawHalf();
	}
	
	public int ID
	{
		get{ return CState.PUSH;}
	}
}
