/*
 * Walking inside wind. Init unlocks leg rotation, and each physics step turns the legs with a
 * torque chosen by whether right is held, so standing still and holding left both roll the
 * character left. Jump, fall, idle, fire, clone, freeze and frozen-floor events go to the
 * behavior, Hit removes the character, and saw, push, kick and wind-area events do nothing.
 */
using UnityEngine;

public class CharacterStateWalkWind : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStateWalkWind(ICharacterBehavior b) {
		_b = b;
	}

	public void SawHalf() {

	}

	public void Push() {

	}

	public void UnPush() {

	}

	public void Init() {
		// Rotation is unlocked so the torque below can roll the legs; the idle wind state locks it
		// again.
		_b.character.legs.freezeRotation = false;
	}

	public void Kick() {

	}

	public void Dispose() {

	}

	public void Land() {

	}

	public void Inactive() {
		_b.Inactive();
	}

	public void Clone() {
		_b.Clone();
	}

	public void Fire() {
		_b.Fire();
	}

	public void StopFire() {
		_b.StopFire();
	}

	public void Hit() {
		_b.character.Remove();
	}

	public void Fall() {
		_b.Fall();
	}

	public void Idle() {
		_b.Idle();
	}

	public void Jump() {
		_b.Jump();
	}

	public void Walk() {
		
	}

	public void Update() {
		
	}

	public void FixedUpdate() {
		// Holding right gives only -WIND_WALK_TORQUE; anything else, zero included, gives
		// +WIND_FAST_WALK_TORQUE, rolling the character left.
		_b.character.legs.AddTorque(_b.character.direction > 0 ? -CSpeed.WIND_WALK_TORQUE : CSpeed.WIND_FAST_WALK_TORQUE);
	}

	public void Freeze() {
		_b.Freeze();
	}

	public void Turn(Vector3 scale) {
		_b.character.scale = scale;
	}

	public void OnFrozenFloor() {
		_b.OnFrozenFloor();
	}

	public void OnFrozenFloorExit() {

	}

	public void OnWindAreaEnter() {
		
	}

	public void OnWindAreaExit() {
		
	}

	public int ID {
		get {
			// Reports WALK, the same ID as the other walk states.
			return CState.WALK;
		}
	}
}
