/*
 * Flying state that ignores nearly every event. Init freezes leg rotation, and only OnFrozenFloor
 * and Freeze reach the behaviour.
 */
using UnityEngine;

public class CharacterStateFly : ICharacterState 
{
	private ICharacterBehavior _b = null;
	
	public CharacterStateFly( ICharacterBehavior b )
	{
		_b = b;
	}
	
	public void Init()
	{
		_b.character.legs.freezeRotation = true;
	}
	
	public void Push(){}
	
	public void Kick(){}
	
	public void SawHalf(){}
	
	public void UnPush(){}
	
	public void Dispose(){}
	
	/// <summary>
	/// CState.FLY is returned only by this state.
	/// </summary>
	public int ID{ get{ return CState.FLY;} }
	
	public void Land(){}
	
	public void Clone(){}
	
	public void Fall(){}
	
	public void Fire(){}
	
	public void FixedUpdate(){}
	
	/// <summary>
	/// Hits are ignored while flying, and so is Inactive, so neither removal nor deactivation
	/// starts from here.
	/// </summary>
	public void Hit(){}
	
	public void Idle(){}
	
	public void Inactive(){}
	
	public void Jump(){}
	
	public void StopFire(){}
	
	public void Update(){}
	
	/// <summary>
	/// Walk and Jump are ignored as well.
	/// </summary>
	public void Walk(){}
	
	public void Turn( Vector3 scale ){}
	
	public void OnFrozenFloor()
	{
		_b.OnFrozenFloor();
	}
	
	public void OnFrozenFloorExit(){}

	public void OnWindAreaEnter(){}

	public void OnWindAreaExit(){}

	public void Freeze(){ _b.Freeze();}
}
