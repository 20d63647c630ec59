/*
 * Standing state inside wind. Jump, walk, fall, freeze, inactive and frozen-floor events go to the
 * behavior, and Hit removes the character. Fire, clone, push, kick and land are ignored. Nothing
 * here applies a wind force.
 */
using UnityEngine;

public class CharacterStateIdleWind : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStateIdleWind(ICharacterBehavior b) {
		_b = b;
	}

	public void Init() {
		// Locked so the legs body does not spin while standing; the wind walk state unlocks it
		// again in its own Init.
		_b.character.legs.freezeRotation = true;
	}

	public void SawHalf() {
		
	}

	public void Push() {

	}

	public void UnPush() {

	}

	public void Dispose() {

	}

	public void Kick() {

	}

	public void Inactive() {
		_b.Inactive();
	}

	public void Clone() {
		
	}

	public void Land() {

	}

	public void Fire() {
		
	}

	public void StopFire() {
		
	}

	public void Hit() {
		_b.character.Remove();
	}

	public void Fall() {
		_b.Fall();
	}

	public void Idle() {
		
	}

	public void Jump() {
		_b.Jump();
	}

	public void Walk() {
		_b.Walk();
	}

	public void Update() {

	}

	public void FixedUpdate() {
		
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
			// Reports the plain IDLE value.
			return CState.IDLE;
		}
	}
}
