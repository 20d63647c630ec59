/*
 * Pushing state. Each physics step it turns the legs with PUSH_TORQUE in the held direction.
 * UnPush returns to idle or walk depending on the held direction, and an Idle request makes the
 * behavior Push again instead of going idle. Saw, freeze, inactive and frozen-floor events pass
 * on, and Hit removes the character. Jump, walk and fire are ignored.
 */
using UnityEngine;

public class CharacterStatePushWalk : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStatePushWalk(ICharacterBehavior b) {
		_b = b;
	}

	public void Init() {
		// Rotation is unlocked so the torque can roll the legs.
		_b.character.legs.freezeRotation = false;
	}

	public void Dispose() {

	}

	public void Land() {

	}

	public void Kick() {

	}

	public void Push() {

	}

	public void UnPush() {
		// The direction at release decides the next state: 0 gives Idle, and any other value gives
		// Walk.
		if (_b.character.direction == 0) {
			_b.Idle();
		} else {
			_b.Walk();
		}
	}

	public void Inactive() {
		_b.Inactive();
	}

	public void Clone() {
		
	}

	public void Fire() {
		
	}

	public void StopFire() {
		
	}

	public void Hit() {
		_b.character.Remove();
	}

	public void Fall() {
			
	}

	public void Idle() {
		_b.Push();
	}

	public void Jump() {
		
	}

	public void Walk() {
		
	}

	public void Update() {
		
	}

	public void SawHalf() {
		_b.SawHalf();
	}

	/// <summary>
	/// A quarter of the walking torque (PUSH_TORQUE against WALK_TORQUE), so pushing is slower than
	/// walking.
	/// </summary>
	public void FixedUpdate() {
		// Direction 1 gives -PUSH_TORQUE, a clockwise turn that rolls the legs to the right;
		// direction 0 adds nothing.
		_b.character.legs.AddTorque(-CSpeed.PUSH_TORQUE * _b.character.direction);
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
			return CState.PUSH;
		}
	}
}
