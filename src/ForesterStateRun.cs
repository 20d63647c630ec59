/*
 * Running state that chases the camera's target. Each frame, Update jumps at walls or ledges and
 * bends under low ceilings. Each physics step, FixedUpdate sets pace by distance. Closer than a
 * random minimum, the forester slows but keeps a minimum speed. Farther than a random maximum, it
 * pushes toward the target at up to 8. In between, velocity is left alone.
 */
using UnityEngine;

public class ForesterStateRun : IForesterState
{
	private IForesterBehavior _behavior;

	/// <summary>
	/// Floor for horizontal speed while close, picked per instance between 4 and 6.
	/// </summary>
	private float _maxSpeedOnClose;

	private float _maxDistance = Random.Range(9f,11f);
	private float _minDistance = Random.Range(4f,6f);

	public ForesterStateRun(IForesterBehavior behavior)
	{
		_behavior = behavior;
		_maxSpeedOnClose = Random.Range(4f,6f);
	}

	public void Init ()
	{
		
	}

	public void Dispose ()
	{
		
	}

	public void Update ()
	{
		Vector2 start1 = _behavior.forester.transform.position;
		Vector2 start2 = new Vector2(_behavior.forester.transform.position.x+_behavior.forester.transform.localScale.x*1.4f,_behavior.forester.transform.position.y);;
		
		RaycastHit2D hit1 = Physics2D.Raycast(start1, new Vector2(_behavior.forester.transform.localScale.x, 0), 2f, Main.instance.characterRycastMask);
		RaycastHit2D hit2 = Physics2D.Raycast(start2, Vector2.down, 1.4f, Main.instance.characterRycastMask);

		// Jump when a wall is within 2 units ahead or there is no ground within 1.4 below the
		// forward point.
		if (hit1.collider != null || hit2.collider == null)
		{
			_behavior.Jump();
		}

		// Two upward rays, 0.5 to each side, look for a ceiling within 1.3. A hit at the ray's own
		// height, as when a ray starts inside a collider, is not counted.
		Vector2 start3 = new Vector2(_behavior.forester.transform.position.x+0.5f,_behavior.forester.transform.position.y);

		int bents = 0;
		RaycastHit2D hit3 = Physics2D.Raycast(start3, Vector2.up, 1.5f, Main.instance.characterRycastMask);

		if (hit3.collider != null)
		{
			if (start3.y != hit3.point.y && hit3.distance <= 1.3f)
			{
				bents++;
			}
		}

		start3 = new Vector2(_behavior.forester.transform.position.x-0.5f,_behavior.forester.transform.position.y);
		hit3 = Physics2D.Raycast(start3, Vector2.up, 1.5f, Main.instance.characterRycastMask);
		
		if (hit3.collider != null)
		{
			if (start3.y != hit3.point.y && hit3.distance <= 1.3f)
			{
				bents++;
			}
		}

		if (bents > 0)
		{
			_behavior.Bent();
		}
	}

	public void FixedUpdate ()
	{
		if (Main.instance.cameraScript.target != null)
		{
			int forwardDirection = Main.instance.cameraScript.target.position.x > _behavior.forester.transform.position.x ? 1 : -1;

			float distance = Vector2.Distance(_behavior.forester.transform.position, Main.instance.cameraScript.target.position);

			float maxVelocity = distance;

			// The cap only matters in the far branch, where distance already exceeds at least 9,
			// so there it is always 8.
			if (maxVelocity>8)
			{
				maxVelocity = 8;
			}
			
			if (distance < _minDistance)
			{
				// Damps x by 1% per step, so a close forester coasts down but never drops below
				// _maxSpeedOnClose toward the target.
				_behavior.forester.body.velocity = new Vector2(_behavior.forester.body.velocity.x*0.99f, _behavior.forester.body.velocity.y);
				
				if (Mathf.Abs(_behavior.forester.body.velocity.x) < _maxSpeedOnClose) 
				{
					_behavior.forester.body.velocity = new Vector2(_maxSpeedOnClose * forwardDirection, _behavior.forester.body.velocity.y);	
				}
			} 
			else if (distance > _maxDistance) 
			{
				_behavior.forester.body.AddForce(new Vector2(500f*forwardDirection*Time.deltaTime, 0f));
				
				if (_behavior.forester.body.velocity.x > maxVelocity)
				{
					_behavior.forester.body.velocity = new Vector2(maxVelocity, _behavior.forester.body.velocity.y);
				}
				else if (_behavior.forester.body.velocity.x < -maxVelocity)
				{
					_behavior.forester.body.velocity = new Vector2(-maxVelocity, _behavior.forester.body.velocity.y);
				}
			}

			_behavior.forester.transform.localScale = new Vector3(forwardDirection, 1, 1);
		}
	}

	public void Release ()
	{
		
	}

	public void Zombie ()
	{
		
	}
}
