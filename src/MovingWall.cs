/*
 * A wall that stays put until Move is called, then slides at 1.5 units per second along x (_h) or
 * y (_v) toward _navPoint and stops there. Start picks the direction from the side of _navPoint
 * the wall starts on. Update moves it each frame while active.
 */
using UnityEngine;

public class MovingWall: MonoBehaviour
{
	[SerializeField]
	private bool _h;
	[SerializeField]
	private bool _v;
	[SerializeField]
	private float _navPoint;

	private bool _active;
	private int _direction;
	private float _speed;

	private void Start()
	{
		_speed = 1.5f;
		if(_h)
		{
			_direction = transform.localPosition.x > _navPoint ? -1 : 1;
		}
		if(_v)
		{
			_direction =  transform.localPosition.y > _navPoint ? -1 : 1;
		}
	}

	private void Update()
	{
		if(_active)
		{
			// When both flags are set, only the x branch runs.
			if(_h)
			{
				float xPos = transform.localPosition.x + (_speed * Time.deltaTime) * _direction;
				// Arrival compares magnitudes. From x = 1 toward 4, a step reaching 4.02 gives
				// |4.02| ≥ 4, so the wall snaps to 4 and stops.
				if(Mathf.Abs(xPos) < Mathf.Abs(_navPoint))
				{
					transform.localPosition = new Vector3(xPos, transform.localPosition.y, transform.localPosition.z);
				}
				else
				{
					transform.localPosition = new Vector3(_navPoint, transform.localPosition.y, transform.localPosition.z);
					_active = false;
				}
			}
			else if(_v)
			{
				float yPos = transform.localPosition.y + (_speed * Time.deltaTime) * _direction;
				if(Mathf.Abs(yPos) < Mathf.Abs(_navPoint))
				{
					transform.localPosition = new Vector3(transform.localPosition.x, yPos, transform.localPosition.z);
				}
				else
				{
					transform.localPosition = new Vector3(transform.localPosition.x, _navPoint, transform.localPosition.z);
					_active = false;
				}
			}

		}
	}

	public void Move ()
	{
		SoundManager.instance.Play(SoundManager.instance.wall, false, 1f);
		_active = true;
	}
}
