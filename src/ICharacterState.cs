using UnityEngine;

/// <summary>
/// Each state carries its own Update and FixedUpdate, plus Init and Dispose.
/// </summary>
public interface ICharacterState
{
	int ID { get; }

	void Walk();
	void Idle();
	void Jump();
	void Fall();
	void Land();
	void Inactive();
	void Turn(Vector3 scale);
	void Push();
	void UnPush();
	void Fire();
	void StopFire();
	void Kick();
	void Clone();
	void Hit();
	void Freeze();
	void SawHalf();
	void OnFrozenFloor();
	void OnFrozenFloorExit();
	void OnWindAreaEnter();
	void OnWindAreaExit();
	void Init();
	void Dispose();
	void Update();
	void FixedUpdate();
}
