using UnityEngine;
using DG.Tweening;

public class PrisonerStateIdle : IPrisonerState {

	private IPrisonerBehavior _b;

	public PrisonerStateIdle(IPrisonerBehavior b)
	{
		_b = b;
	}

	public void Dispose ()
	{
		
	}

	public void FixedUpdate ()
	{
		
	}

	public void Idle ()
	{
		
	}

	public void Init ()
	{
		_b.prisoner.body.velocity = new Vector2(0f,_b.prisoner.body.velocity.y);
		// Walking resumes after 1 to 4 seconds. The delayed call is not cancelled, so it fires
		// even if the state has changed in the meantime.
		DOVirtual.DelayedCall (UnityEngine.Random.Range (1f, 4f), Walk);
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
