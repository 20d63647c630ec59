/*
 * Walking state that patrols, turning at walls and ledges. It idles after a random delay and
 * starts running once a character is in sight ahead.
 */
using UnityEngine;
using DG.Tweening;

public class PrisonerStateWalk : IPrisonerState
{
	private IPrisonerBehavior _b;
	private Tween _idle;

	public PrisonerStateWalk(IPrisonerBehavior b)
	{
		_b = b;
	}

	public void Dispose ()
	{
		_idle.Kill();
	}

	public void FixedUpdate ()
	{
		// At a 0.02 fixed step, this is 1.5 units per second in the facing direction.
		_b.prisoner.body.velocity = new Vector2(75f * _b.prisoner.transform.localScale.x * Time.deltaTime,_b.prisoner.body.velocity.y);
	}

	public void Idle ()
	{
		_b.Idle();
	}

	public void Init ()
	{
		// Idles after 1 to 4 seconds, unless the state has changed by then.
		_idle = DOVirtual.DelayedCall (UnityEngine.Random.Range (1f, 4f), Idle);
	}

	public void Run ()
	{
		_b.Run();
	}

	public void Update ()
	{
		Vector2 direction = new Vector2(_b.prisoner.gameObject.transform.localScale.x, 0);
		Vector2 start = new Vector2( _b.prisoner.transform.localPosition.x, _b.prisoner.transform.localPosition.y);
		Vector2 startStep = new Vector2( _b.prisoner.transform.localPosition.x + 0.5f * _b.prisoner.transform.localScale.x, _b.prisoner.transform.localPosition.y);

		RaycastHit2D hit = Physics2D.Raycast(start, direction, 1f, Main.instance.terrainsMask);
		// The ledge probe starts half a unit ahead and looks 1 unit down; finding no ground there
		// turns the prisoner.
		RaycastHit2D hitStep = Physics2D.Raycast(startStep, Vector2.down, 1f, Main.instance.terrainsMask);

		if(hit.collider != null || hitStep.collider == null)
		{
			_b.prisoner.gameObject.transform.localScale = new Vector3(_b.prisoner.gameObject.transform.localScale.x * -1, _b.prisoner.gameObject.transform.localScale.y, _b.prisoner.gameObject.transform.localScale.z);
		}

		// Reuses the direction from before any turn this frame, so the 32-unit sight line follows
		// the old facing.
		hit = Physics2D.Raycast(start, direction, 32f, Main.instance.characterMask);
		
		if(hit.collider != null)
		{
			Run();
		}
	}

	public void Walk ()
	{
		
	}
}
