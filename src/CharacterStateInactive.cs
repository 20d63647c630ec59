/*
 * Dormant state. Init freezes leg rotation, and every other event, including Hit, Freeze and
 * Inactive, does nothing. Since nothing here changes state, only code outside this state can move
 * the character on.
 */
using UnityEngine;

public class CharacterStateInactive : ICharacterState
{
	private ICharacterBehavior _b = null;
	
	public CharacterStateInactive( ICharacterBehavior b )
	{
		this._b = b;
	}

	public void Init()
	{
		_b.character.legs.freezeRotation = true;
	}
	
	public void SawHalf(){}

	public void Push(){}
	
	public void UnPush(){}

	public void Dispose(){}
	
	public void Kick(){}
	
	/// <summary>
	/// Returns INACTIVE, which no other state in this set uses.
	/// </summary>
	public int ID{ get{ return CState.INACTIVE; } }
	
	public void Land(){}
	
	public void Clone(){}
	
	public void Fall(){}
	
	public void Fire(){}
	
	public void FixedUpdate(){}
	
	public void Hit(){}
	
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
