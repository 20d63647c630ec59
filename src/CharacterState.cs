/*
 * Contract for one character mode. The owning behaviour calls Init when the mode is entered and
 * Dispose when it is left, forwards the per-frame Update and FixedUpdate, and passes input and
 * world events (walk, jump, frozen floor, wind area, kick) to the state, which decides which
 * behaviour command to call. ID tells a behaviour that takes over which mode was active.
 */
using UnityEngine;

public interface ICharacterState {
	int ID { get; }
	void Init();
	void Push();
	void SawHalf();
	void UnPush();
	void Dispose();
	void Land();
	void Clone();
	void Fall();
	void Fire();
	void FixedUpdate();
	void Hit();
	void Idle();
	void Inactive();
	void Jump();
	void StopFire();
	void Update();
	void Walk();
	void Freeze();
	void Turn(Vector3 scale);
	void OnFrozenFloor();
	void OnFrozenFloorExit();
	void OnWindAreaEnter();
	void OnWindAreaExit();
	void Kick();
}

/// <summary>
/// These IDs are compared in the behaviours' CopyFrom methods, so each value must stay distinct.
/// </summary>
public class CState {
	public const int WALK = 0;
	public const int IDLE = 1;
	public const int JUMP = 2;
	public const int DOUBLE_JUMP = 3;
	public const int CROUCH = 4;
	public const int CROUCH_IDLE = 5;
	public const int FALL = 6;
	public const int INACTIVE = 7;
	public const int BENT = 8;
	public const int BENT_IDLE = 9;
	public const int FLY = 10;
	public const int UNZOMBIE = 11;
	public const int FROZEN = 12;
	public const int FROZEN_WALK = 13;
	public const int PUSH = 14;
	public const int FALL_WIND = 15;
	public const int KICK = 16;
	public const int SAWED_WALK = 17;
	public const int LAY = 18;
	public const int STAND_UP = 19;
}
