using UnityEngine;

/// <summary>
/// State for moving while crouched; drives the legs body with torque instead of forces and returns
/// to upright once the ceiling clears.
/// </summary>
public class CharacterStateCrouch : ICharacterState
{
	private ICharacterBehavior _b = null;
	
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
		;
	}
	
	/// <summary>
	/// Plays a shuffle sound every 0.25 s for as long as the coroutine runs; Dispose must stop it
	/// or the sound keeps playing after the state changes.
	/// </summary>
	private System.Collections.IEnumerator Steps()
	{
		int prevClip = 0;
		
		while( true )
		{
			AudioClip s = SoundManager.instance.shuffleSound;
			int currentClip = SoundManager.instance.shuffles.IndexOf( s );
			
			// When the clip picked this time matches the last one, the previous list entry is
			// played instead, so the same clip is not heard twice in a row. Index 0 steps back to
			// -1 and wraps to 1.
			if( prevClip != currentClip )
			{
				SoundManager.instance.PlayReverb( s, false, 0.2f );
			}
			else
			{
				if( --currentClip < 0 )
				{
					currentClip = 1;
				}
				
				SoundManager.instance.PlayReverb( SoundManager.instance.shuffles[currentClip], false, 0.15f );
			}
			
			prevClip = currentClip;
			
			yield return new WaitForSeconds( 0.25f );
		}
	}
	
	public void Init()
	{
		// Legs are allowed to rotate here because FixedUpdate moves the character by torque.
		_b.character.legs.freezeRotation = false;
		_b.character.legs.angularVelocity = 0;
		
		_steps = Steps();
		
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
		_b.CrouchIdle();
	}
	
	public void Jump()
	{
		
	}
	
	public void Walk()
	{
		
	}
	
	/// <summary>
	/// The outer rays at ±0.5 decide standing up: both must be open, or hit at 0.8 or more. A hit
	/// with fraction 0 starts inside a collider and does not count as clear.
	/// </summary>
	public void Update()
	{
		Vector2 r1o = new Vector2( _b.character.position.x + 0.5f, _b.character.position.y );
		Vector2 r2o = new Vector2( _b.character.position.x - 0.5f, _b.character.position.y );	
		
		Vector2 r1ob = new Vector2( _b.character.position.x + 0.25f, _b.character.position.y );
		Vector2 r2ob = new Vector2( _b.character.position.x - 0.25f, _b.character.position.y );	
		
		float d = 1.5f;
		
		RaycastHit2D r1h = Physics2D.Raycast( r1o, Vector2.up, d, (int)Main.instance.characterRycastMask );
		RaycastHit2D r2h = Physics2D.Raycast( r2o, Vector2.up, d, (int)Main.instance.characterRycastMask );	
		int endMe = 0;
		
		RaycastHit2D r1hb = Physics2D.Raycast( r1ob, Vector2.up, d, (int)Main.instance.characterRycastMask );
		RaycastHit2D r2hb = Physics2D.Raycast( r2ob, Vector2.up, d, (int)Main.instance.characterRycastMask );
		int shpeeze = 0;
		
		if( r1h.collider != null )
		{
			if( r1h.fraction != 0 )
			{
				if( r1h.distance >= 0.8f )
				{
					endMe++;
				}
			}
		}
		else
		{
			endMe++;
		}
		
		if( r2h.collider != null )
		{
			if( r2h.fraction != 0 )
			{
				if( r2h.distance >= 0.8f )
				{
					endMe++;
				}
			}
		}
		else
		{
			endMe++;
		}
		
		// The inner rays at ±0.25 detect a ceiling within 0.3 units; a single hit is enough to
		// press the character.
		if( r1hb.collider != null && r1hb.distance <= 0.3f )
		{
			shpeeze++;
		}
		
		if( r2hb.collider != null && r2hb.distance <= 0.3f )
		{
			shpeeze++;
		}
		
		if( endMe == 2 )
		{
			_b.Bent();
		}
		
		if( shpeeze > 0 )
		{
			_b.character.Press();
		}
	}
	
	public void FixedUpdate()
	{
		// The sign is negative, so a positive direction gives clockwise torque, which rolls the
		// legs forward.
		_b.character.legs.AddTorque( -20f * _b.character.direction );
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
		get{ return 4;}
	}
}
