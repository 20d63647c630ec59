/*
 * Init freezes leg rotation, installs the completion callback and uses DOTween to schedule the
 * kick ray 0.1 s later. The ray runs one unit in the facing direction on objectsMask and calls Hit
 * on a destructible Entity. When the crouched armed kick clip finishes, the callback goes to
 * BentIdle if direction is 0; otherwise it faces that direction and goes to Bent.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Crouched kick; same timing as the standing kick but returns to a crouched state. It also uses
/// CState.KICK.
/// </summary>
public class CharacterStateKickBent : ICharacterState
{	
	private ICharacterBehavior _b = null;
	
	public CharacterStateKickBent( ICharacterBehavior b )
	{
		_b = b;
	}

	public void Init()
	{
		_b.character.legs.freezeRotation = true;
		
		// Overwrites the completion handler set before.
		_b.character.animator.AnimationCompleted = CompleteDelegate;
		
		// Runs DoKick 0.1 s after entry, independent of the animation's own timing.
		DOVirtual.DelayedCall( 0.1f, DoKick );
	}
	
	private void DoKick()
	{
		// The ray starts at the character's position, the same origin as the standing kick.
		Vector2 v = new Vector2( _b.character.scale.x, 0f );
		Vector2 p = new Vector2( _b.character.position.x, _b.character.position.y );

		RaycastHit2D h = Physics2D.Raycast( p, v, 1f, Main.instance.objectsMask );
				
		if( h.collider != null )
		{	
			Entity e = h.collider.gameObject.GetComponent<Entity>();
			
			if( e != null && e.destructible )
			{
				e.Hit();
			}
		}
	}
	
	private void CompleteDelegate( tk2dSpriteAnimator a, tk2dSpriteAnimationClip c )
	{
		// Only completion of KICK_ARMED_BENT counts. Other clips finishing do nothing.
		if( c.name == CAnimation.KICK_ARMED_BENT )
		{
			if( _b.character.direction == 0 )
			{
				_b.BentIdle();
			}
			else
			{
				// Example: direction -1 gives scale (-1, 1, 1), mirroring the character.
				_b.character.scale = new Vector3( _b.character.direction, 1f, 1f );
				
				_b.Bent();
			}
		}
	}
	
	public void Kick(){}
	
	public void SawHalf(){}
	
	public void Push(){}
	
	public void UnPush(){}
	
	public void Dispose(){}
	
	public int ID{ get{ return CState.KICK;} }
	
	public void Land(){}
	
	public void Clone(){}
	
	public void Fall(){}
	
	public void Fire(){}
	
	public void FixedUpdate(){}
	
	/// <summary>
	/// A hit during the kick still removes the character.
	/// </summary>
	public void Hit(){ _b.character.Remove(); }
	
	public void Idle(){}
	
	public void Inactive(){}
	
	public void Jump(){}
	
	public void StopFire(){}
	
	public void Update(){}
	
	public void Walk(){}
	
	public void Turn( Vector3 scale ){}
	
	public void Freeze(){}

	public void OnFrozenFloor(){}
	
	public void OnFrozenFloorExit(){}
	
	public void OnWindAreaEnter(){}
	
	public void OnWindAreaExit(){}
}
