/*
 * Frozen walk. While a direction is held, Update takes stepped jerks forward: each step plays a
 * sound, sets the animator frame to the step count and moves the character a shrinking distance
 * toward scale.x. The wait between steps grows by 0.01 s each time. When the count reaches 18, Hit
 * stops stepping and removes the frozen character. Idle and Walk only pause and resume stepping,
 * and the count resets only in Init.
 */
using UnityEngine;

public class CharacterStateRoughFrozenWalk : ICharacterState {

	private ICharacterBehavior _b;

	private float _t;

	private int _steps;

	private bool _active;

	private float _stepInterval = 0.06f;

	public CharacterStateRoughFrozenWalk(ICharacterBehavior b) {
		_b = b;
	}

	public void Land() {

	}

	public void SawHalf() {
		
	}

	public void Push() {

	}

	public void Kick() {

	}

	public void UnPush() {
		
	}

	public void Init() {
		_b.character.legs.freezeRotation = true;

		_steps = 0;
		_stepInterval = 0.06f;

		_t = 0;

		// Stepping starts at once only if a direction is already held on entry.
		_active = _b.character.direction != 0;
		SoundManager.instance.Play(SoundManager.instance.frozen1,false,1f,32);
	}

	public void Dispose() {
		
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
		_active = false;
		_b.character.RemoveFrozen();
	}

	public void Fall() {
		
	}

	public void Idle() {
		_active = false;
	}

	public void Jump() {
		
	}

	public void Walk() {
		_active = true;
	}

	public void OnFrozenFloor() {
		
	}

	public void Update() {
		if( _active ) {
			_t += Time.deltaTime;
			// _t is reset to 0 rather than reduced, so the time left over after each step is
			// dropped.
			if( _t > _stepInterval ) {
				// Steps 1 to 17 move the character; the increment that reaches 18 breaks it
				// instead.
				if( ++_steps < 18 ) {
					SoundManager.instance.Play(SoundManager.instance.frozenStepSound,false,0.5f,32);
					_t = 0;
					_stepInterval += 0.01f;

					float power = (float)_steps / 18;
					_b.character.animator.SetFrame( _steps );

					// Step 1 moves 0.283 units and step 17 moves 0.017, so the 17 steps move 0.3 ×
					// (17 − 153/18) = 2.55 units in total.
					float step = 0.3f * ( 1f - power );
					// With scale.x at -1 the step goes left, so facing sets the direction and size
					// together.
					_b.character.position = new Vector3( _b.character.position.x + _b.character.scale.x * step, _b.character.position.y, _b.character.position.z );

				} else {
					Hit();
				}
			}
		}
	}

	public void FixedUpdate() {

	}

	public void Freeze() {
		_b.Freeze();
	}

	public void Turn(Vector3 scale) {
		_b.character.scale = scale;
	}

	public void OnFrozenFloorExit() {
		_b.OnFrozenFloorExit();
	}

	public void OnWindAreaEnter() {
		
	}

	public void OnWindAreaExit() {
		
	}

	public int ID {
		get {
			return 0;
		}
	}
}
