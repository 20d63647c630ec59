/*
 * Scripted walk toward a point. WalkTo stores the target and which side it lies on. Each physics
 * step rolls the legs toward scale.x. Once the position passes the target, it snaps x to the
 * target, makes the character inactive and asks the behavior to enter the door. Other input is
 * ignored except StopFire and Inactive.
 */
using UnityEngine;

public class CharacterStateWalkByCommand : ICharacterState {

	private ICharacterBehavior _b;

	private Vector3 _to;
	private int _direction;

	public CharacterStateWalkByCommand(ICharacterBehavior b) {
		_b = b;
	}

	public void Init() {
		_b.character.legs.freezeRotation = false;
	}

	public void UnPush() {
		
	}

	public void Push() {

	}

	public void Dispose() {

	}

	public void Kick() {

	}

	public void WalkTo( Vector3 to ) {
		_to = to;

		// Example: at x 5 with a target of 2 the direction is -1; an equal x gives 1. Before any
		// WalkTo call _direction is 0, so the arrival check below never succeeds.
		_direction = _b.character.position.x > to.x ? -1 : 1;
	}

	public void Land() {

	}

	public void Inactive() {
		_b.Inactive();
	}

	public void Clone() {
		
	}

	public void Fire() {
		
	}

	public void StopFire() {
		_b.StopFire();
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
		// The torque follows scale.x, not _direction, so a character facing away from the target
		// rolls away from it.
		_b.character.legs.AddTorque( -CSpeed.WALK_TORQUE * _b.character.scale.x );

		// Arrival means reaching or passing the target, tested after the torque is added; the snap
		// keeps y and z.
		if( ( _direction > 0 && _b.character.position.x > _to.x )
		   || ( _direction < 0 && _b.character.position.x < _to.x ) ) {
			_b.character.position = new Vector3( _to.x, _b.character.position.y, _b.character.position.z );

			_b.Inactive();
			_b.EnterDoor();
		}
	}

	public void Freeze() {
		
	}

	public void SawHalf() {
		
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
			return CState.WALK;
		}
	}
}
