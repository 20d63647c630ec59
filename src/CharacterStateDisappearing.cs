/*
 * Passive state used while the character disappears. Init freezes leg rotation and almost every
 * event is ignored. Only Inactive and Freeze are passed on to the behaviour.
 */
using UnityEngine;

public class CharacterStateDisappearing : ICharacterState
{
	private ICharacterBehavior _b = null;
	
	public CharacterStateDisappearing( ICharacterBehavior b ){ this._b = b; }

	public void Init(){ _b.character.legs.freezeRotation = true; }
	
	public void Dispose(){}
	
	public void Land(){}
	
	public void Kick(){}
	
	public void Push(){}
	
	public void SawHalf(){}
	
	public void UnPush(){}
	
	public void Inactive(){ _b.Inactive(); }
	
	public void Clone(){}
	
	public void Fire(){}
	
	public void StopFire(){}
	
	/// <summary>
	/// Hits are ignored here, unlike the active states, which remove the character.
	/// </summary>
	public void Hit(){}
	
	public void Fall(){}
	
	public void Idle(){}
	
	public void Jump(){}
	
	public void Walk(){}
	
	/// <summary>
	/// No ray checks or forces run in this state.
	/// </summary>
	public void Update(){}
	
	public void FixedUpdate(){}

	public void Freeze(){ _b.Freeze(); }
	
	public void Turn( Vector3 scale ){}
	
	public void OnFrozenFloor(){}
	
	public void OnFrozenFloorExit(){}

	public void OnWindAreaEnter(){}

	public void OnWindAreaExit(){}
	
	/// <summary>
	/// CState.IDLE is also returned by the idle and landing states.
	/// </summary>
	public int ID{ get{ return CState.IDLE; } }
}
