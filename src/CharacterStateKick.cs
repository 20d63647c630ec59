/*
 * Standing kick state. Init freezes leg rotation, takes over the animator's completion callback
 * and uses DOTween to schedule the kick check 0.1 s later. The check casts one ray in the facing
 * direction and hits any destructible Entity it finds. When the armed kick animation finishes, the
 * callback returns to idle or walk, and until then most other events are ignored.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterStateKick : ICharacterState
{	
	private ICharacterBehavior _b = null;
	
	public CharacterStateKick( ICharacterBehavior b )
	{
		_b = b;
	}

	public void Init()
	{
		_b.character.legs.freezeRotation = true;
		
		// The assignment replaces any handler set by an earlier state.
		_b.character.animator.AnimationCompleted = CompleteDelegate;
		
		DOVirtual.DelayedCall( 0.1f, DoKick );
	}
	
	private void DoKick()
	{
		// scale.x carries the facing sign, so the ray points the way the character faces.
		Vector2 v = new Vector2( _b.character.scale.x, 0f );
		Vector2 p = new Vector2( _b.character.position.x, _b.character.position.y );

		// Only the first collider within 1 unit on objectsMask is examined.
		RaycastHit2D h = Physics2D.Raycast( p, v, 1f, Main.instance.objectsMask );
				
		if( h.collider != null )
		{	
			Debug.Log( "HIT " + Time.time );
			
			Entity e = h.collider.gameObject.GetComponent<Entity>();
			
			// Colliders without an Entity, or entities not marked destructible, are left alone.
			if( e != null && e.destructible )
			{
				e.Hit();
			}
		}
	}
	
	private void CompleteDelegate( tk2dSpriteAnimator a, tk2dSpriteAnimationClip c )
	{
		// Completion of any other clip is ignored, so only the armed kick animation ends this
		// state.
		if( c.name == CAnimation.KICK_ARMED )
		{
			if( _b.character.direction == 0 )
			{
				_b.Idle();
			}
			else
			{
				// Faces the current direction before walking, since direction may have changed
				// during the kick.
				_b.character.scale = new Vector3( _b.character.direction, 1f, 1f );
				
				_b.Walk();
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
