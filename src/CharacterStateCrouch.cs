/*
 * Moving-crouch state. Each method answers one event, either by asking the shared behaviour to
 * change state or by acting on the character directly. Init lets the legs rotate and starts a
 * looping footstep-sound coroutine, which Dispose stops. FixedUpdate rolls the legs with torque in
 * the character's direction. Update probes the space overhead each frame and either returns the
 * character to the bent state or presses it.
 */
using UnityEngine;

public class CharacterStateCrouch : ICharacterState
{
	/// <summary>
	/// Shared behaviour that owns the character and performs the state changes. Every state in this
	/// set holds one.
	/// </summary>
	private ICharacterBehavior _b = null;
	
	/// <summary>
	/// Keeps the running coroutine so Dispose can stop that same instance. It is null when nothing
	/// is running.
	/// </summary>
	private System.Collections.IEnumerator _steps = null;
	
	public CharacterStateCrouch( ICharacterBehavior b )
	{
		_b = b;
	}
	
	public void Inactive()
	{
		_b.Inactive();
	}
	
	public void Kick()
	{
		// Kicking is ignored while crouch-walking.
		;
	}
	
	private System.Collections.IEnumerator Steps()
	{
		// Index of the clip played on the last step. It starts at 0, so a first shuffleSound at
		// index 0 already takes the alternate branch.
		int prevClip = 0;
		
		while( true )
		{
			AudioClip s = SoundManager.instance.shuffleSound;
			// shuffleSound is read anew on each step. Its position in shuffles decides whether it
			// would repeat the last clip.
			int currentClip = SoundManager.instance.shuffles.IndexOf( s );
			
			if( prevClip != currentClip )
			{
				SoundManager.instance.PlayReverb( s, false, 0.2f );
			}
			else
			{
				// When the clip matches the last one, the previous entry is played instead,
				// wrapping to index 1. For example, index 2 repeated plays shuffles[1], and index
				// 0 repeated also plays shuffles[1].
				if( --currentClip < 0 )
				{
					currentClip = 1;
				}
				
				SoundManager.instance.PlayReverb( SoundManager.instance.shuffles[currentClip], false, 0.15f );
			}
			
			// Records the index actually played, so the next step compares against the alternate.
			prevClip = currentClip;
			
			// One step sound every 0.25 s. The loop never ends on its own.
			yield return new WaitForSeconds( 0.25f );
		}
	}
	
	public void Init()
	{
		// Crouch is the only state here that unfreezes leg rotation. Every other state in this set
		// freezes it again in Init.
		_b.character.legs.freezeRotation = false;
		// Zeroed so the torque from FixedUpdate starts from rest rather than from leftover spin.
		_b.character.legs.angularVelocity = 0;
		
		_steps = Steps();
		
		// Runs on the character's MonoBehaviour, so Dispose must stop it when the state is left.
		_b.character.monoBehavior.StartCoroutine( _steps );
	}
	
	public void Push()
	{
		;
	}
	
	public void SawHalf()
	{
		_b.SawHalf();
	}
	
	public void UnPush()
	{
		;
	}
	
	public void Dispose()
	{
		// The null check makes a second Dispose do nothing.
		if( _steps != null )
		{
			_b.character.monoBehavior.StopCoroutine( _steps );
			_steps = null;
		}
	}
	
	public void Land()
	{
		
	}
	
	public void Clone()
	{
		
	}
	
	public void Fire()
	{
		
	}
	
	public void Hit()
	{
		_b.character.Remove();
	}
	
	public void StopFire()
	{
		_b.StopFire();
	}
	
	public void Fall()
	{
		_b.Fall();
	}
	
	public void Idle()
	{
		// Idle while crouched goes to the crouched idle state, not to standing idle.
		_b.CrouchIdle();
	}
	
	public void Jump()
	{
		
	}
	
	public void Walk()
	{
		
	}
	
	/// <summary>
	/// The outer rays at ±0.5 decide standing up: both must be open, or hit at BENT_HEIGHT or
	/// more. A hit with fraction 0 starts inside a collider and does not count as clear.
	/// </summary>
	public void Update()
	{
		Vector2 right = new Vector2( _b.character.position.x + 0.5f, _b.character.position.y );
		Vector2 left = new Vector2( _b.character.position.x - 0.5f, _b.character.position.y );	
		
		Vector2 rightInner = new Vector2( _b.character.position.x + 0.25f, _b.character.position.y );
		Vector2 leftInner = new Vector2( _b.character.position.x - 0.25f, _b.character.position.y );	
		
		float d = 1.5f;
		
		RaycastHit2D rightHit = Physics2D.Raycast( right, Vector2.up, d, Main.instance.characterRycastMask );
		RaycastHit2D leftHit = Physics2D.Raycast( left, Vector2.up, d, Main.instance.characterRycastMask );	
		int clearSides = 0;
		
		RaycastHit2D rightInnerHit = Physics2D.Raycast( rightInner, Vector2.up, d, Main.instance.characterRycastMask );
		RaycastHit2D leftInnerHit = Physics2D.Raycast( leftInner, Vector2.up, d, Main.instance.characterRycastMask );
		int pressHits = 0;
		
		if( rightHit.collider != null )
		{
			if( rightHit.fraction != 0 )
			{
				if( rightHit.distance >= CHeightLimits.BENT_HEIGHT )
				{
					clearSides++;
				}
			}
		}
		else
		{
			clearSides++;
		}
		
		if( leftHit.collider != null )
		{
			if( leftHit.fraction != 0 )
			{
				if( leftHit.distance >= CHeightLimits.BENT_HEIGHT )
				{
					clearSides++;
				}
			}
		}
		else
		{
			clearSides++;
		}
		
		// The inner rays at ±0.25 detect a ceiling within PRESS_HEIGHT; a single hit is enough to
		// press the character.
		if( rightInnerHit.collider != null && rightInnerHit.distance <= CHeightLimits.PRESS_HEIGHT )
		{
			// Unlike the outer rays, there is no fraction test here. A ray that starts inside a
			// collider also counts if its distance is within PRESS_HEIGHT.
			pressHits++;
		}
		
		if( leftInnerHit.collider != null && leftInnerHit.distance <= CHeightLimits.PRESS_HEIGHT )
		{
			pressHits++;
		}
		
		// Example: no hit on the right and a left hit at or above BENT_HEIGHT give clearSides 2
		// and a switch to Bent. A left hit below BENT_HEIGHT leaves the count at 1, and the
		// character stays crouched.
		if( clearSides == 2 )
		{
			_b.Bent();
		}
		
		// This is checked even after Bent in the same frame, so both calls can happen together.
		if( pressHits > 0 )
		{
			_b.character.Press();
		}
	}
	
	public void FixedUpdate()
	{
		// The sign of direction sets which way the legs roll. With direction 0, no torque is
		// applied.
		_b.character.legs.AddTorque( -CSpeed.CROUCH_TORQUE * _b.character.direction );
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
		get{ return CState.CROUCH;}
	}
}
