/*
 * Lying state. Init freezes leg rotation, and any Clone, Fire, Jump or Walk asks the behaviour to
 * StandUp. Hits, Freeze and physics are all ignored while lying.
 */
using UnityEngine;

public class CharacterStateLay : ICharacterState
{
	private ICharacterBehavior _b = null;
	
	public CharacterStateLay( ICharacterBehavior b )
	{
		_b = b;
	}

	public void Init()
	{
		_b.character.legs.freezeRotation = true;
	}
	
	public void Dispose(){}
	
	public void Land(){}	
	
	public void Kick(){}
	
	public void SawHalf(){}
	
	public void UnPush(){}
	
	public void Push(){}

	public void Inactive(){ _b.Inactive(); }
	
	/// <summary>
	/// Each of these actions only stands the character up; the action itself is not carried out.
	/// </summary>
	public void Clone(){ _b.StandUp(); }
	
	public void Fire(){ _b.StandUp(); }
	
	public void StopFire(){}
	
	public void Hit(){}
	
	public void Fall(){}
	
	public void Idle(){}
	
	public void Jump(){ _b.StandUp(); }
	
	public void Walk(){ _b.StandUp(); }
	
	public void Update(){}
	
	public void FixedUpdate(){}

	public void Freeze(){}
	
	public void Turn( Vector3 scale ){}

	public void OnFrozenFloor(){}
	
	public void OnFrozenFloorExit(){}
	
	public void OnWindAreaEnter(){}
	
	public void OnWindAreaExit(){}
	
	/// <summary>
	/// CState.LAY is returned only by this state.
	/// </summary>
	public int ID{ get{ return CState.LAY; } }
}
