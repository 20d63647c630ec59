/*
 * Stationary bent state. It locks the legs' rotation and each frame runs the same two-ray headroom
 * check as bent walking. When both sides are clear it switches to standing idle, and when either
 * side is low it switches to crouch idle. Walk input moves to bent walking, and most other events
 * are passed to the behaviour.
 */
using UnityEngine;

public class CharacterStateBentIdle : ICharacterState {
	private ICharacterBehavior _b;

	public CharacterStateBentIdle(ICharacterBehavior b) {
		_b = b;
	}
	
	public int ID {
		get { return CState.BENT_IDLE; }
	}

	public void Init() {
		// Locks the legs' rotation so they stop rolling, reversing what CharacterStateBent.Init
		// allows.
		_b.character.legs.freezeRotation = true;
	}

	public void Kick() {
		_b.KickBent ();
	}

	public void Push () {
	}

	public void SawHalf() {
		_b.SawHalf();
	}

	public void UnPush() { }
	
	public void Dispose() { }
	
	public void Land() { }

	public void Clone() {
		_b.Clone();
	}
	
	public void Fall() {
		_b.Fall();
	}
	
	public void Fire() {
		_b.Fire();
	}
	
	public void FixedUpdate() { }
	
	public void Hit() {
		_b.character.Remove();
	}
	
	public void Idle() { }
	
	public void Inactive() { }
	
	public void Jump() { }
	
	public void StopFire() {
		_b.StopFire();
	}

	public void Update() {
		Vector2 right = new Vector2(_b.character.position.x + 0.5f , _b.character.position.y);
		Vector2 left = new Vector2(_b.character.position.x - 0.5f , _b.character.position.y);
		
		// The thresholds match the bent walk check: a clear side is a miss or a hit at 1.3 or
		// more, a low side is a hit at 0.8 or less, and anything between keeps the state.
		float distance = CHeightLimits.STAND_HEIGHT + 0.2f;
		
		int walkCont = 0;
		int crouchCont = 0;
		
		RaycastHit2D rightHit = Physics2D.Raycast(right, Vector2.up, distance, Main.instance.characterRycastMask);
		if (rightHit.collider != null) {
			if (rightHit.fraction != 0) {
				if (rightHit.distance >= CHeightLimits.STAND_HEIGHT) {
					walkCont++;
				} else if (rightHit.distance <= CHeightLimits.BENT_HEIGHT) {
					crouchCont++;
				}
			}
		} else {
			walkCont++;
		}
		
		RaycastHit2D leftHit = Physics2D.Raycast(left, Vector2.up, distance, Main.instance.characterRycastMask);
		if (leftHit.collider != null) {
			if (leftHit.fraction != 0) {
				if (leftHit.distance >= CHeightLimits.STAND_HEIGHT) {
					walkCont++;
				} else if (leftHit.distance <= CHeightLimits.BENT_HEIGHT) {
					crouchCont++;
				}
			}
		} else {
			walkCont++;
		}

		// When both sides are clear the character stands idle. When either side is low it crouches
		// idle. Both cannot happen in the same frame.
		if (walkCont == 2) {
			_b.Idle();
		}
		if (crouchCont > 0) {
			_b.CrouchIdle();
		}
	}
	
	/// <summary>
	/// A walk input while bent and idle starts bent walking rather than upright walking.
	/// </summary>
	public void Walk() {
		_b.Bent();
	}

	public void Freeze() {
		_b.Freeze();
	}
	
	public void Turn(Vector3 scale) {
		_b.character.scale = scale;
	}

	public void OnFrozenFloor() {
		_b.OnFrozenFloor ();
	}
	
	public void OnFrozenFloorExit() {}
	
	public void OnWindAreaEnter() {}
	
	public void OnWindAreaExit() {}
}
