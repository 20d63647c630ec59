/*
 * Airborne state inside wind. Every physics step it pushes the body left and caps leftward speed,
 * and once the legs start moving down, Update asks the behavior to Fall. Walk, freeze, inactive
 * and frozen-floor events go to the behavior, and Hit removes the character. Jump, land, fire and
 * clone are ignored, so held input adds no air force here.
 */
using UnityEngine;

public class CharacterStateJumpWind : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStateJumpWind(ICharacterBehavior b) {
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
			
	}

	public void Idle() {
		
	}

	public void Jump() {
		
	}

	public void Walk() {
		_b.Walk();
	}

	public void Update() {
		// The fall check reads the legs body's vertical speed, while FixedUpdate pushes
		// physicalBody, so the two bodies may report different speeds.
		if (_b.character.legs.velocity.y < 0) {
			_b.Fall();
		}
	}

	public void FixedUpdate() {

		// Pushes left with WIND_IMPACT every physics step.
		_b.character.physicalBody.AddForce( new Vector2( -1f * CSpeed.WIND_IMPACT, 0 ) );

		// Leftward speed is capped at MAX_AIR_WIND_SPEED; rightward speed has no cap here.
		if( _b.character.physicalBody.velocity.x < -CSpeed.MAX_AIR_WIND_SPEED ) {
			// Example: with a cap of 3, a velocity of (-4.2, 1) becomes (-3, 1).
			_b.character.physicalBody.velocity = new Vector2( -CSpeed.MAX_AIR_WIND_SPEED, _b.character.physicalBody.velocity.y );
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
			// Shares the JUMP ID with CharacterStateRoughJump.
			return CState.JUMP;
		}
	}
}
