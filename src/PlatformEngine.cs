/*
 * Each hit adds 50 to the platform's speed. Speed decays 1% per frame and drops to zero below 1,
 * and the vertical velocity is speed times frame delta.
 */
using UnityEngine;

public class PlatformEngine: Entity
{
	[SerializeField]
	private float _top;
	[SerializeField]
	private float _bottom;

	private Rigidbody2D _body;
	private float _speed;

	public override void Init ()
	{
		_speed = 0;
		_body = GetComponent<Rigidbody2D>();
		base.Init ();
	}
	public void AddSpeed(float speed)
	{
		_speed += speed;
	}
	public override void Hit ()
	{
		AddSpeed( 50);
		base.Hit ();
	}

	private void Update()
	{
		// From 50, speed falls below 1 after about 390 frames and is then zeroed.
		_speed *= 0.99f;
		if(_speed < 1)
		{
			_speed = 0;
		}
		_body.velocity = new Vector2(0,_speed * Time.deltaTime);
	}
}
