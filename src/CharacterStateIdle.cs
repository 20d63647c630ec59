/*
 * Standing-idle state. It forwards most player actions (kick, push, jump, walk, fire, clone) to
 * the behaviour. Each frame it casts three upward rays to react to the space overhead: a low
 * ceiling sends it to BentIdle, and all three rays starting inside colliders remove the character
 * through Hit. FixedUpdate zeroes leg spin on every physics step.
 */
using UnityEngine;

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
	
	/// <summary>
	/// Already idle, so nothing changes.
	/// </summary>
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
	
	public void Update()
	{
		Vector2 right = new Vector2( _b.character.position.x + 0.5f, _b.character.position.y );
		Vector2 left = new Vector2( _b.character.position.x - 0.5f, _b.character.position.y );	
		// The centre ray starts at the character's position itself.
		Vector2 center = new Vector2( _b.character.position.x, _b.character.position.y );
		
		float d = 1.5f;
		
		RaycastHit2D rightHit = Physics2D.Raycast( right, Vector2.up, d, Main.instance.characterRycastMask );
		RaycastHit2D leftHit = Physics2D.Raycast( left, Vector2.up, d, Main.instance.characterRycastMask );	
		RaycastHit2D centerHit = Physics2D.Raycast( center, Vector2.up, d, Main.instance.characterRycastMask );
		
		// lowCeilingHits counts rays that find a ceiling near enough to force bending. insideHits
		// counts rays whose hit has fraction 0, meaning they start inside a collider.
		int lowCeilingHits = 0;
		int insideHits = 0;
		
		if( rightHit.collider != null )
		{
			if( rightHit.fraction != 0 )
			{
				// Side rays ignore hits at origin height and count up to STAND_HEIGHT; the centre
				// ray uses a tighter 0.8.
				if( right.y != rightHit.point.y && rightHit.distance <= CHeightLimits.STAND_HEIGHT )
				{
					lowCeilingHits++;
				}
			}
			else
			{
				insideHits++;
			}
		}

		if( leftHit.collider != null )
		{
			if( leftHit.fraction != 0 )
			{
				if( left.y != leftHit.point.y && leftHit.distance <= CHeightLimits.STAND_HEIGHT )
				{
					lowCeilingHits++;
				}
			}
			else
			{
				insideHits++;
			}
		}

		if( centerHit.collider != null )
		{
			if( centerHit.fraction != 0 )
			{
				// Example: a ceiling 0.7 above the centre counts and one at 0.9 does not, whatever
				// STAND_HEIGHT is.
				if( centerHit.distance <= 0.8f )
				{
					lowCeilingHits++;
				}
			}
			else
			{
				insideHits++;
			}
		}
		
		Debug.Log( insideHits );
		
		// One low hit from any of the three rays is enough to bend.
		if( lowCeilingHits > 0 )
		{
			_b.BentIdle();
		}
		
		// The character is removed through Hit only when all three rays start inside colliders.
		// Two such rays are not enough.
		if( insideHits == 3 )
		{
			Hit();
		}
	}
	
	public void FixedUpdate()
	{
		// Cleared on every physics step so the legs do not roll while standing.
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
		get{ return CState.IDLE;}
	}
}
