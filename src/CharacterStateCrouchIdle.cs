/*
 * Crouched, standing-still state. It keeps leg rotation frozen and turns Walk into the moving
 * crouch. Each frame Update casts four upward rays: when both outer rays are clear it asks for
 * BentIdle, and when an inner ray finds a low ceiling it presses the character.
 */
using UnityEngine;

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
		// Frozen here, undoing the free leg rotation that the moving crouch allows.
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
	
	/// <summary>
	/// Already crouched and idle, so nothing changes.
	/// </summary>
	public void Idle()
	{
		
	}
	
	public void Jump()
	{
		
	}
	
	public void Walk()
	{
		// Moving while crouched goes back to the rolling crouch state, not to standing walk.
		_b.Crouch();
	}
	
	public void Update()
	{
		Vector2 right = new Vector2( _b.character.position.x + 0.5f, _b.character.position.y );
		Vector2 left = new Vector2( _b.character.position.x - 0.5f, _b.character.position.y );	
		
		Vector2 rightInner = new Vector2( _b.character.position.x + 0.25f, _b.character.position.y );
		Vector2 leftInner = new Vector2( _b.character.position.x - 0.25f, _b.character.position.y );	
		
		// Rays run 1.5 units up from the character's position. Anything beyond that length reads
		// as open.
		float d = 1.5f;
		
		RaycastHit2D rightHit = Physics2D.Raycast( right, Vector2.up, d, Main.instance.characterRycastMask );
		RaycastHit2D leftHit = Physics2D.Raycast( left, Vector2.up, d, Main.instance.characterRycastMask );	
		int clearSides = 0;
		
		RaycastHit2D rightInnerHit = Physics2D.Raycast( rightInner, Vector2.up, d, Main.instance.characterRycastMask );
		RaycastHit2D leftInnerHit = Physics2D.Raycast( leftInner, Vector2.up, d, Main.instance.characterRycastMask );
		int pressHits = 0;
		
		// The outer-ray rule matches the crouch state: a side is clear if there is no hit, or a
		// hit with nonzero fraction at BENT_HEIGHT or more.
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
		
		if( rightInnerHit.collider != null && rightInnerHit.distance <= CHeightLimits.PRESS_HEIGHT )
		{
			pressHits++;
		}
		
		if( leftInnerHit.collider != null && leftInnerHit.distance <= CHeightLimits.PRESS_HEIGHT )
		{
			pressHits++;
		}
		
		if( clearSides == 2 )
		{
			// Unlike the crouch state, this goes to BentIdle, so the character stays stationary.
			_b.BentIdle();
		}
		
		// Checked independently of the BentIdle test, so a press can follow a BentIdle request in
		// the same frame.
		if( pressHits > 0 )
			_b.character.Press();
	}
	
	/// <summary>
	/// No torque here, unlike the moving crouch, and leg rotation stays frozen.
	/// </summary>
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
		get{ return CState.CROUCH_IDLE;}
	}
}
