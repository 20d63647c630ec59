/*
 * Idle state that stops horizontal motion and schedules a return to walking; Dispose kills that
 * timer.
 */
using UnityEngine;
using DG.Tweening;

public class PrisonerStateIdle : IPrisonerState {

	private IPrisonerBehavior _b;
	private Tween _walk;

	public PrisonerStateIdle(IPrisonerBehavior b)
	{
		_b = b;
	}

	public void Dispose ()
	{
		_walk.Kill();
	}

	public void FixedUpdate ()
	{
		
	}

	public void Idle ()
	{
		
	}

	public void Init ()
	{
		// Only x is zeroed, so vertical velocity is kept.
		_b.prisoner.body.velocity = new Vector2(0f,_b.prisoner.body.velocity.y);
		// Walking resumes after 1 to 4 seconds, unless the state has changed by then.
		_walk = DOVirtual.DelayedCall (UnityEngine.Random.Range (1f, 4f), Walk);
	}

	public void Run ()
	{
		_b.Run();
	}

	public void Update ()
	{
		
	}

	public void Walk ()
	{
		_b.Walk ();
	}
}
