/*
 * Falling state inside wind. On Land it hands over to walk or idle depending on the held
 * direction, and Hit removes the character. Fire, freeze, clone, inactive, idle, walk and
 * frozen-floor events pass to the behavior, while jump, fall, push, kick and wind-area events do
 * nothing. Its Update and FixedUpdate add no force.
 */
using UnityEngine;

public class CharacterStateFallWind : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStateFallWind(ICharacterBehavior b) {
		_b = b;
	}

	public void Init() {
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
		_b.Clone();
	}

	public void Land() {
		// Direction 0 means nothing is held; any nonzero value, left or right, picks Walk.
		if (_b.character.direction != 0) {
			_b.Walk();
		} else {
			_b.Idle();
		}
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
		
	}

	public void Idle() {
		_b.Idle();
	}

	public void Jump() {
		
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
			// This state has its own FALL_WIND ID, while the wind jump reuses JUMP.
			return CState.FALL_WIND;
		}
	}
}
