using UnityEngine;

/// <summary>
/// Standing still; this is the only state shown that hands control to kick and push.
/// </summary>
public class CharacterStateIdle : ICharacterState 
{	
	private ICharacterBehavior _b = null;
	
	public CharacterStateIdle( ICharacterBehavior b )
	{
		_b = b;
	}
	
	public void Init()
	{
		_b.character.legs.freezeRotation = true;
	}
	
	public void Dispose(){}
	
	public void Land(){}
	
	public void Kick()
	{
		_b.Kick();
	}
	
	public void SawHalf()
	{
		_b.SawHalf();
	}

	public void UnPush(){}
	
	public void Push()
	{
		_b.Push();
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
	
	public void Idle()
	{
		
	}
	
	public void Jump()
	{
		_b.Jump();
	}
	
	public void Walk()
	{
		_b.Walk();
	}
	
	/// <summary>
	/// Three upward rays at -0.5, 0 and +0.5. Any low ceiling makes the character crouch. If all
	/// three start inside a collider (fraction 0), the character is crushed.
	/// </summary>
	public void Update()
	{
		Vector2 r1o = new Vector2( _b.character.position.x + 0.5f, _b.character.position.y );
		Vector2 r2o = new Vector2( _b.character.position.x - 0.5f, _b.character.position.y );	
		Vector2 r3o = new Vector2( _b.character.position.x, _b.character.position.y );
		
		float d = 1.5f;
		
		RaycastHit2D r1h = Physics2D.Raycast( r1o, Vector2.up, d, (int)Main.instance.characterRycastMask );
		RaycastHit2D r2h = Physics2D.Raycast( r2o, Vector2.up, d, (int)Main.instance.characterRycastMask );	
		RaycastHit2D r3h = Physics2D.Raycast( r3o, Vector2.up, d, (int)Main.instance.characterRycastMask );
		
		int bentMe = 0;
		int hitMe = 0;
		
		if( r1h.collider != null )
		{
			if( r1h.fraction != 0 )
			{
				// Side rays ignore hits at origin height and count up to 1.3; the centre ray uses
				// a tighter 0.8.
				if( r1o.y != r1h.point.y && r1h.distance <= 1.3f )
				{
					bentMe++;
				}
			}
			else
			{
				hitMe++;
			}
		}

		if( r2h.collider != null )
		{
			if( r2h.fraction != 0 )
			{
				if( r2o.y != r2h.point.y && r2h.distance <= 1.3f )
				{
					bentMe++;
				}
			}
			else
			{
				hitMe++;
			}
		}

		if( r3h.collider != null )
		{
			if( r3h.fraction != 0 )
			{
				if( r3h.distance <= 0.8f )
				{
					bentMe++;
				}
			}
			else
			{
				hitMe++;
			}
		}
		
		Debug.Log( hitMe );
		
		if( bentMe > 0 )
		{
			_b.BentIdle();
		}
		
		if( hitMe == 3 )
		{
			Hit();
		}
	}
	
	/// <summary>
	/// The angular velocity is zeroed every physics step so the legs body stays upright while
	/// standing.
	/// </summary>
	public void FixedUpdate()
	{
		_b.character.legs.angularVelocity = 0;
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
		get{ return 1;}
	}
}
