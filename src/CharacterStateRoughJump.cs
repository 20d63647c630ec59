/*
 * Jump state with air control. Init plays the jump sound and locks leg rotation. Each physics step
 * pushes the physical body sideways by AIR_IMPACT in the held direction and clamps horizontal
 * speed. Update requests Fall as soon as vertical speed turns negative. Land picks walk or idle
 * from the held direction and plays jumpSound. Walk, saw, freeze, inactive and frozen-floor events
 * are forwarded, Hit removes the character, and fire, jump, clone and push are ignored.
 */
using UnityEngine;

/// <summary>
/// Jump state: air control with a horizontal speed cap of MAX_AIR_SPEED.
/// </summary>
public class CharacterStateRoughJump : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStateRoughJump(ICharacterBehavior b) {
		_b = b;
	}

	public void Init() {

		SoundManager.instance.PlayReverb(SoundManager.instance.jump, false, 0.1f);
		// Locked so the legs do not spin in the air; the walk states unlock it again on Init.
		_b.character.legs.freezeRotation = true;
	}

	public void Kick() {

	}

	public void SawHalf() {
		_b.SawHalf();
	}

	public void Push() {

	}

	public void UnPush() {
		
	}

	public void Dispose() {

	}

	public void Inactive() {
		_b.Inactive();
	}

	public void Clone() {
		
	}

	public void Land() {
		// The direction is read at the moment of touchdown: 0 gives Idle, and anything else gives
		// Walk.
		if (_b.character.direction != 0) {
			_b.Walk();
		} else {
			_b.Idle();
		}
		SoundManager.instance.Play(SoundManager.instance.jumpSound, false, 0.075f, 32);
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
		
	}

	public void Jump() {
		
	}

	public void Walk() {
		_b.Walk();
	}

	public void Update() {
		// This runs each frame, so Fall is requested again on every frame this state sees downward
		// speed.
		if( _b.character.physicalBody.velocity.y < 0 ) {
			_b.Fall();
		}
	}

	public void FixedUpdate() {

		if( _b.character.direction != 0 ) {
			// This is a force, not a set velocity, so holding a direction keeps accelerating up to
			// the cap below. With direction 0 no force is added, and the sideways speed already
			// gained is kept.
			_b.character.physicalBody.AddForce( new Vector2( _b.character.direction * CSpeed.AIR_IMPACT, 0 ) );
		}


		// Caps horizontal speed at ±MAX_AIR_SPEED while leaving vertical speed untouched.
		if( _b.character.physicalBody.velocity.x > CSpeed.MAX_AIR_SPEED ) {
			// Example: with a cap of 4, a velocity of (5.3, 2) becomes (4, 2).
			_b.character.physicalBody.velocity = new Vector2( CSpeed.MAX_AIR_SPEED, _b.character.physicalBody.velocity.y );
		}

		if( _b.character.physicalBody.velocity.x < -CSpeed.MAX_AIR_SPEED ) {
			_b.character.physicalBody.velocity = new Vector2( -CSpeed.MAX_AIR_SPEED, _b.character.physicalBody.velocity.y );
		}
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
			return CState.JUMP;
		}
	}
}
