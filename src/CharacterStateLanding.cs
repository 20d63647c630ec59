/*
 * Landing state. Init freezes leg rotation, plays the landing sound and hooks the animator's
 * completion callback. When any of the three landing clips finishes, the callback returns to idle,
 * or faces the direction and walks. Dispose clears the callback so it does not fire in a later
 * state. Most input is ignored until the clip ends, and FixedUpdate keeps the legs from spinning.
 */
using UnityEngine;

public class CharacterStateLanding : ICharacterState
{	
	private ICharacterBehavior _b = null;
	
	public CharacterStateLanding( ICharacterBehavior b )
	{
		this._b = b;
	}
	
	public void Dispose()
	{
		_b.character.animator.AnimationCompleted = null;
	}
	
	public void SawHalf()
	{
		_b.SawHalf();
	}

	public void Push(){}

	public void UnPush(){}
	
	public void Init()
	{
		_b.character.legs.freezeRotation = true;
		_b.character.animator.AnimationCompleted = CompleteDelegate;
		SoundManager.instance.PlayReverb( SoundManager.instance.jumpSound, false, 0.35f );
	}
	
	private void CompleteDelegate( tk2dSpriteAnimator a, tk2dSpriteAnimationClip c )
	{
		// The armed and capsule variants are accepted, so the exit works whichever landing clip
		// plays.
		if( c.name == CAnimation.LANDING || c.name == CAnimation.LANDING_ARMED || c.name == CAnimation.LANDING_CAPSULE )
		{
			if( _b.character.direction == 0 )
			{
				_b.Idle();
			}
			else
			{
				_b.character.scale = new Vector3( _b.character.direction, 1f, 1f );
				
				_b.Walk();
			}
		}
	}
	
	public void Kick(){}
	
	public void Inactive()
	{
		_b.Inactive();
	}
	
	public void Clone(){}
	
	public void Land(){}
	
	public void Fire(){}
	
	public void StopFire()
	{
		_b.StopFire();
	}
	
	public void Hit()
	{
		_b.character.Remove();
	}
	
	public void Fall(){}
	
	public void Idle(){}
	
	public void Jump(){}
	
	public void Walk(){}
	
	public void Update(){}
	
	public void FixedUpdate()
	{
		_b.character.legs.angularVelocity = 0f;
	}
	
	public void Freeze()
	{
		_b.Freeze();
	}
	
	/// <summary>
	/// Turning is ignored here; facing is set only when the clip ends.
	/// </summary>
	public void Turn( Vector3 scale )
	{
		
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
		get{ return CState.IDLE; }
	}
}
