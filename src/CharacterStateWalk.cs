/*
 * Ground walking. Init unlocks leg rotation, gives the legs a starting spin and starts a footstep
 * coroutine on the character's MonoBehaviour, and Dispose stops it. Each physics step adds
 * WALK_TORQUE in the held direction. Update casts three upward rays to find low overhangs and asks
 * the behavior to Bent when any ray qualifies. Jump, fall, idle, push, kick, fire and clone are
 * forwarded, and Hit removes the character.
 */
using System.Collections;
using UnityEngine;

public class CharacterStateWalk : ICharacterState {

	private ICharacterBehavior _b;

	private IEnumerator _steps;

	public CharacterStateWalk(ICharacterBehavior b) {
		_b = b;
	}

	IEnumerator Steps() {
		while( true ) {
			SoundManager.instance.PlayReverb( SoundManager.instance.stepSound, false, 0.2f );
			// A step sound plays every 0.24 s of scaled time until Dispose stops the coroutine.
			yield return new WaitForSeconds( 0.24f );
		}
	}

	public void Init() {
		_b.character.legs.freezeRotation = false;

		// Direction 1 gives -400 degrees per second, a clockwise spin matching the sign of the
		// torque in FixedUpdate, so the walk starts already rolling.
		_b.character.legs.angularVelocity = -400f * _b.character.direction;

		// The enumerator is kept so Dispose can stop this exact coroutine.
		_steps = Steps();
		_b.character.monoBehavior.StartCoroutine( _steps );
	}

	public void Kick() {
		_b.Kick();
	}

	public void UnPush() {
		
	}

	public void Push() {
		_b.Push();
	}

	public void Dispose() {
		// A second Dispose finds null and does nothing.
		if( _steps != null ) {
			_b.character.monoBehavior.StopCoroutine( _steps );
			_steps = null;
		}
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
		// Rays start at the character's y, half a unit to each side and at the centre, point up,
		// reach 1.5 units and test only characterRycastMask.
		Vector2 pointRight = new Vector2( _b.character.position.x + 0.5f, _b.character.position.y );
		Vector2 pointLeft = new Vector2( _b.character.position.x - 0.5f, _b.character.position.y );
		Vector2 pointCenter = new Vector2( _b.character.position.x, _b.character.position.y );

		float distance = 1.5f;

		RaycastHit2D hit;

		int bent = 0;
		int insideHits = 0;

		hit = Physics2D.Raycast( pointRight, Vector2.up, distance, Main.instance.characterRycastMask );
		if( hit.collider != null ) {
			// A fraction of 0 means the ray began inside a collider; such hits are counted apart
			// and never cause bending.
			if( hit.fraction != 0 ) {
				//окружность, на холм запрыгивает ноги
				if( ( pointRight.y != hit.point.y ) && ( hit.distance <= CHeightLimits.STAND_HEIGHT ) ) {
					bent++;
				}
			} else {
				insideHits++;
			}
		}

		hit = Physics2D.Raycast( pointLeft, Vector2.up, distance, Main.instance.characterRycastMask );
		if( hit.collider != null ) {
			if( hit.fraction != 0 ) {
				// A side ray counts when the hit is within STAND_HEIGHT above it and its y differs
				// from the ray's start.
				if( ( pointLeft.y != hit.point.y ) && ( hit.distance <= CHeightLimits.STAND_HEIGHT ) ) {
					bent++;
				}
			} else {
				insideHits++;
			}
		}

		hit = Physics2D.Raycast( pointCenter, Vector2.up, distance, Main.instance.characterRycastMask );
		if( hit.collider != null ) {
			if( hit.fraction != 0 ) {
				// The centre ray uses a fixed 0.8 limit instead of STAND_HEIGHT and skips the y
				// comparison.
				if( hit.distance <= 0.8f ) {
					//окружность под коленом. пробует запрыгнуть на холм, но низко
					bent++;
				}
			} else {
				insideHits++;
			}
		}


		// One qualifying ray out of three is enough to request Bent.
		if( bent > 0 ) {
			_b.Bent();
		}
	}

	public void FixedUpdate() {
		// Direction 0 adds no torque, so the legs coast until Idle is requested.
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

	public void SawHalf() {
		_b.SawHalf();
	}

	public int ID {
		get {
			return CState.WALK;
		}
	}
}
