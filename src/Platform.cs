/*
 * A platform that does nothing until On is called, then sets its body velocity to 0.2 units per
 * second along x or y each frame. Start chooses the direction by which side of _navPoint the
 * platform starts on; nothing here stops it at that point.
 */
using UnityEngine;

public class Platform: MonoBehaviour
{
	[SerializeField]
	private float _navPoint;
	[SerializeField]
	private bool _horizontal;
	[SerializeField]
	private bool _vertical;
	[SerializeField]
	private float _speed;

	private bool _active;
	private Rigidbody2D _body;
	private float _direction;

	private void Start()
	{
		_body = GetComponent<Rigidbody2D>();
		if(_horizontal)
		{
			_direction = transform.localPosition.x < _navPoint ? 1 : -1;
		}
		if(_vertical)
		{
			_direction = transform.localPosition.y < _navPoint ? 1 : -1;
		}
	}
	public void On()
	{
		_active = true;
	}
	private void Update()
	{
		if(_active)
		{
			if(_horizontal)
			{
				_body.velocity = new Vector2(_direction * 0.2f, 0);
			}
			// When both flags are set, the vertical velocity replaces the horizontal one.
			if(_vertical)
			{
				_body.velocity = new Vector2(0, _direction * 0.2f);
			}
		}
	}

	public bool isOn{get{return _active;}}
}
