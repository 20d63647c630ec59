/*
 * Lists the actions a character behavior can perform, from walking and jumping to freezing,
 * firing, cloning and door transitions. It also exposes the current state, the owning character
 * and an integer ID.
 */
using UnityEngine;

public interface ICharacterBehavior
{
	//properties
	ICharacterState state { get; }
	ICharacter character { get; }
	bool isWalk { get; }
	bool isJump { get; }
	bool zombiable { get; }
	bool switchable { get; }
	int ID { get; }

	void InDoor(Vector3 to);
	void OutDoor();
	void Walk();
	void Idle();
	void Jump();
	void DoubleJump();
	void Fall();
	void Land();
	void Crouch();
	void CrouchIdle();
	void Freeze();
	void SawHalf();
	void Bent();
	void BentIdle();
	void Inactive();
	void Fly();
	void Fire();
	void Lay();
	void StandUp();
	void StopFire();
	void Kick();
	void KickBent();
	void Clone();
	void Push();
	void PushWalk();
	void Init();
	/// <summary>
	/// This Init overload takes another behavior as its argument.
	/// </summary>
	void Init(ICharacterBehavior behavior);
	void OnFrozenFloor();
	void OnFrozenFloorExit();
	void EnterDoor();
	void Zombie(bool v);
	void Arme();
	void Unarme();
	void Unzombie();
	void Wind();
	void FocusOn();
	void Dispose();
}
