/*
 * Bent-walking state. While it is active, a coroutine plays shuffle footsteps every 0.25 s. Each
 * physics step rolls the legs with torque toward the facing direction, and each frame two upward
 * rays check whether there is room to stand up or a need to crouch. Init lets the legs rotate and
 * starts the coroutine; Dispose stops the coroutine. Most other events are passed to the
 * behaviour.
 */
using UnityEngine;
using System.Collections;

public class CharacterStateBent : ICharacterState {
	private ICharacterBehavior _b;
	/// <summary>
	/// Kept so that Dispose stops this exact coroutine. It is null while the coroutine is not
	/// running.
	/// </summary>
	private IEnumerator _steps;

	public CharacterStateBent(ICharacterBehavior b) {
		_b = b;
	}
	
	public int ID {
		get { return CState.BENT; }
	}

	/// <summary>
	/// Plays the current shuffleSound. If its index equals the previous one, it plays the clip one
	/// index lower instead, and index 0 goes to -1 and then wraps to 1. For example, with the
	/// previous index 0 and the current index 0, shuffles[1] plays with 0.15f as the third
	/// argument.
	/// </summary>
	private IEnumerator Steps() {
		int prevClip = 0;
		while (true) {
			var c = SoundManager.instance.shuffleSound;
			var i = SoundManager.instance.shuffles.IndexOf(c);
			if (prevClip != i) {
				SoundManager.instance.PlayReverb(c, false, 0.2f);
			} else {
				if (--i < 0) {
					i = 1;
				}
				SoundManager.instance.PlayReverb(SoundManager.instance.shuffles[i], false, 0.15f);
			}

			prevClip = i;
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public void Init() {
		// The legs must be free to rotate for the torque in FixedUpdate to roll them; BentIdle
		// locks the rotation again.
		_b.character.legs.freezeRotation = false;
		_steps = Steps();
		_b.character.monoBehavior.StartCoroutine(_steps);
	}

	public void Push() {}
	
	public void SawHalf() {
		_b.SawHalf();
	}

	public void UnPush() { }
	
	public void Dispose() {
		if (_steps != null) {
			_b.character.monoBehavior.StopCoroutine(_steps);
			_steps = null;
		}
	}
	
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
	
	public void FixedUpdate() {
		// In Unity 2D negative torque turns clockwise, so direction 1 gives -100 and rolls the
		// legs to the right. A direction of 0 applies no torque.
		_b.character.legs.AddTorque(-CSpeed.BENT_TORQUE * _b.character.direction);
	}
	
	/// <summary>
	/// Removes the character directly instead of calling the behaviour's Hit.
	/// </summary>
	public void Hit() {
		_b.character.Remove();
	}
	
	public void Idle() {
		_b.BentIdle();
	}
	
	public void Inactive() { }
	
	public void Jump() { }
	
	public void StopFire() {
		_b.StopFire();
	}
	
	public void Update() {
		// The two probes sit 0.5 units to either side of the character's position.
		Vector2 right = new Vector2(_b.character.position.x + 0.5f , _b.character.position.y);
        Vector2 left = new Vector2(_b.character.position.x - 0.5f , _b.character.position.y);
		
		// Each side counts as clear when its ray hits nothing or hits at 1.3 or more, and counts
		// as low when it hits at 0.8 or less. A hit between those values counts as neither, so the
		// state stays bent. A hit with fraction 0, where the ray starts inside a collider, also
		// counts as neither.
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

		// Each ray adds to at most one counter, so walkCont of 2 means crouchCont is 0 and only
		// one switch can happen per frame. For example, a right hit at 1.0 with no left hit keeps
		// the state bent.
		if (walkCont == 2) {
			_b.Walk();
		}
		if (crouchCont > 0) {
			_b.Crouch();
		}
	}
	
	/// <summary>
	/// Walk and Jump do nothing here, so the character keeps walking bent and cannot jump until the
	/// headroom check lets it stand.
	/// </summary>
	public void Walk() { }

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

	public void Kick() {
		_b.KickBent ();
	}
}
