using UnityEngine;

/// <summary>
/// Still crouched pose; Walk returns to crouch-walking, and Update stands the character up once
/// there is headroom.
/// </summary>
public class CharacterStateCrouchIdle : ICharacterState
{
	private ICharacterBehavior _b = null;
	
	public CharacterStateCrouchIdle( ICharacterBehavior b )
	{
		_b = b;
	}
	
	public void Inactive()
	{
		_b.Inactive();
	}
	
	public void Init()
	{
		// Rotation is frozen because this state applies no torque.
		_b.character.legs.freezeRotation = true;
	}
	
	public void Kick()
	{
		
	}
	
	public void Push()
	{
		
	}
	
	public void SawHalf()
	{
		_b.SawHalf();
	}
	
	public void UnPush()
	{
		
	}
	
	public void Dispose()
	{
		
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
	
	public void Idle()
	{
		
	}
	
	public void Jump()
	{
		
	}
	
	public void Walk()
	{
		_b.Crouch();
	}
	
	/// <summary>
	/// Uses the same ray layout and thresholds as the crouch state; keep both in step so that
	/// standing and crouching agree on the same geometry.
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
		
		if( r1hb.collider != null && r1hb.distance <= 0.3f )
		{
			shpeeze++;
		}
		
		if( r2hb.collider != null && r2hb.distance <= 0.3f )
		{
			shpeeze++;
		}
		
		// Both outer rays must be clear, because one open side under a low ceiling would let the
		// character stand into it.
		if( endMe == 2 )
		{
			_b.BentIdle();
		}
		
		if( shpeeze > 0 )
			_b.character.Press();
	}
	
	public void FixedUpdate()
	{
		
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
		get{ return 5;}
	}
}
