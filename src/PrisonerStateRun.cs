/*
 * Running state in which the prisoner moves fast and turns around at terrain within 1 unit ahead.
 * None of its own transition methods leave the state.
 */
using UnityEngine;

public class PrisonerStateRun : IPrisonerState
{
	private IPrisonerBehavior _b;

	public PrisonerStateRun(IPrisonerBehavior b)
	{
		_b = b;
	}

	public void Dispose ()
	{
		
	}

	public void FixedUpdate ()
	{
		// Inside FixedUpdate, deltaTime is the fixed step, so at 0.02 this gives 10 units per
		// second, against 1.5 when walking.
		_b.prisoner.body.velocity = new Vector2(500f * _b.prisoner.transform.localScale.x * Time.deltaTime,_b.prisoner.body.velocity.y);
	}

	public void Idle ()
	{
	}

	public void Init ()
	{
	}

	public void Run ()
	{

	}

	public void Update ()
	{
		Vector2 direction = new Vector2(_b.prisoner.gameObject.transform.localScale.x, 0);
		Vector2 start = new Vector2( _b.prisoner.transform.localPosition.x, _b.prisoner.transform.localPosition.y);

		RaycastHit2D hit = Physics2D.Raycast(start, direction, 1f, Main.instance.terrainsMask);

		if(hit.collider != null)
		{
			_b.prisoner.gameObject.transform.localScale = new Vector3(_b.prisoner.gameObject.transform.localScale.x * -1, _b.prisoner.gameObject.transform.localScale.y, _b.prisoner.gameObject.transform.localScale.z);
		}
	}

	public void Walk ()
	{
		
	}
}
