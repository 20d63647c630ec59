/*
 * State machine for a prisoner, with one walk, idle and run state that are each reused. SetState
 * disposes the old state before starting the new one, which cancels any pending timed switch. The
 * prisoner starts out walking, and contact only makes it explode while it is running.
 */
using UnityEngine;
using System;

public class PrisonerBehaviorGeneral : IPrisonerBehavior
{
	private Prisoner _prisoner;
	
	private IPrisonerState _state;
	private IPrisonerState _stateWalk;
	private IPrisonerState _stateIdle;
	private IPrisonerState _stateRun;

	public PrisonerBehaviorGeneral(Prisoner p)
	{
		_prisoner = p;
		
		_stateWalk = new PrisonerStateWalk(this);
		_stateIdle = new PrisonerStateIdle(this);
		_stateRun = new PrisonerStateRun(this);

		Walk ();
	}

	private void SetState (IPrisonerState newState)
	{
		if (_state != null)
		{
			_state.Dispose();
		}
		
		_state = newState;
		// Entering the state already held disposes and starts it again, which restarts its timer.
		_state.Init();
	}

	public void Walk()
	{
		_prisoner.animator.Play ("walk");

		// About one call in four turns the prisoner around.
		if (UnityEngine.Random.value > 0.75f)
		{
			_prisoner.transform.localScale = new Vector3(_prisoner.transform.localScale.x * -1, 1 , 1);
		}
		
		SetState(_stateWalk);
	}

	public void Idle()
	{
		_prisoner.animator.Play ("idle");
		SetState(_stateIdle);
	}

	public void Explode()
	{
		if (_state == this._stateRun)
		{
			GameObject explosion = Gameplay.instance.AddGameobject("explosion");
			explosion.transform.localPosition = _prisoner.transform.localPosition;

			// A hit removes the character from Gameplay's list, so the loop goes over a copy.
			foreach (GameObject go in Gameplay.instance.characters.ToArray())
			{
				ICharacter ch = go.GetComponent<ICharacter>();
				
				// Every character within 3 units is hit, and the camera shakes once for each.
				if (Vector2.Distance(ch.position, _prisoner.transform.localPosition) < 3f)
				{
					Main.instance.cameraScript.Shake(0.2f);
					ch.behavior.state.Hit();
				}
			}
			
			_prisoner.Remove();
		}
	}

	public void Run()
	{
		_prisoner.animator.Play ("run");
		SetState(_stateRun);
	}

	public Prisoner prisoner
	{
		get
		{
			return _prisoner;
		}
	}

	public IPrisonerState state
	{
		get
		{
			return _state;
		}
	}
}
