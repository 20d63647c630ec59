/*
 * Standing-up state. Init locks leg rotation and installs an animator completion callback. When
 * the STANDUP clip ends, the callback sends the character to idle, or, if a direction is held,
 * faces that way and walks. Until then every other event does nothing, including Hit, Freeze and
 * Turn; only Inactive is forwarded.
 */
using UnityEngine;

public class CharacterStateStandUp : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStateStandUp(ICharacterBehavior b) {
		_b = b;
	}

	public void Init() {
		_b.character.legs.freezeRotation = true;

		// Assigned with =, so it replaces any earlier handler, and Dispose here leaves it in
		// place.
		_b.character.animator.AnimationCompleted = CompleteDelegate;
	}

	void CompleteDelegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c) {
		// Completion of any other clip is ignored.
		if (c.name == CAnimation.STANDUP) {
			if (_b.character.direction == 0) {
				_b.Idle();
			} else {
				// With direction -1 the scale becomes (-1, 1, 1), facing left before the walk
				// starts.
				_b.character.scale = new Vector3(_b.character.direction, 1f, 1f);
				_b.Walk();
			}

		}
	}

	public void Dispose() {

	}

	public void Land() {

	}

	public void Kick() {

	}

	public void SawHalf() {

	}

	public void UnPush() {

	}

	public void Push() {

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
		
	}

	public void Fall() {
			
	}

	public void Idle() {
		
	}

	public void Jump() {
		
	}

	public void Walk() {
		
	}

	public void Update() {
		
	}

	public void FixedUpdate() {

	}

	public void Freeze() {
	}

	public void Turn(Vector3 scale) {
	}

	public void OnFrozenFloor() {
	}

	public void OnFrozenFloorExit() {
	}

	public void OnWindAreaEnter() {
		
	}

	public void OnWindAreaExit() {
		
	}

	public int ID {
		get {
			return CState.STAND_UP;
		}
	}
}
