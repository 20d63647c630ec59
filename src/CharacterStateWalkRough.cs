/*
 * Walking on rough ground. Like the plain walk, it unlocks leg rotation, spins the legs at 400
 * degrees per second against the held direction and adds WALK_TORQUE each physics step. It plays
 * no footstep sound, and it checks only two upward rays, right and left, before asking the
 * behavior to Bent. Jump, fall, idle, push, fire, clone, saw, freeze and frozen-floor events are
 * forwarded, Hit removes the character, and Kick and Walk are ignored.
 */
using UnityEngine;

public class CharacterStateWalkRough : ICharacterState {

	private ICharacterBehavior _b;

	public CharacterStateWalkRough(ICharacterBehavior b) {
		_b = b;
	}

	public void Init() {
		_b.character.legs.freezeRotation = false;
		// Direction -1 gives +400, a counter-clockwise spin that rolls left.
		_b.character.legs.angularVelocity = -400f * _b.character.direction;
	}

	public void Kick() {

	}

	public void SawHalf() {
		_b.SawHalf();
	}

	public void UnPush() {
		
	}

	public void Push() {
		_b.Push();
	}

	public void Dispose() {

	}

	public void Inactive() {
		_b.Inactive();
	}

	public void Clone() {
		_b.Clone();
	}

	public void Land() {

	}

	public void Fire() {
		_b.Fire();
	}

	public void StopFire() {
		_b.StopFire();
	}

	public void Hit() {
		_b.character.Remove ();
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
		Vector2 pointRight = new Vector2( _b.character.position.x + 0.5f, _b.character.position.y );
		// Both rays start half a unit to each side at the character's y and reach 1.5 units up.
		Vector2 pointLeft = new Vector2( _b.character.position.x - 0.5f, _b.character.position.y );

		float distance = 1.5f;

		int bent = 0;

		RaycastHit2D hit = Physics2D.Raycast( pointRight, Vector2.up, distance, Main.instance.characterRycastMask );
		if( hit.collider != null ) {
			// There is no fraction check here, so a ray starting inside a collider still counts
			// when its hit point y differs and distance ≤ STAND_HEIGHT.
			if( ( pointRight.y != hit.point.y )
				&& ( hit.distance <= CHeightLimits.STAND_HEIGHT ) ){
				bent++;
			}
		}

		hit = Physics2D.Raycast( pointLeft, Vector2.up, distance, Main.instance.characterRycastMask );
		if( hit.collider != null ) {
			// The left ray gets the same test, and either side alone is enough to bend.
			if( ( pointLeft.y != hit.point.y )
				&& ( hit.distance <= CHeightLimits.STAND_HEIGHT ) ){
				bent++;
			}
		}

		if( bent > 0 ) {
			_b.Bent();
		}
	}

	public void FixedUpdate() {
		// Direction 0 adds no torque, so the legs only coast.
		_b.character.legs.AddTorque( -CSpeed.WALK_TORQUE * _b.character.direction );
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
			return CState.WALK;
		}
	}
}
