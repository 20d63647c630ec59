/*
 * Moves a wall through a scripted list of steps, one at a time. Each step waits _delays[i]
 * seconds, then drives the rigidbody along one axis to _moveTo[i] at _speed[i]. A vertical step
 * can also shake the camera. A step is horizontal when its target x is not zero and vertical
 * otherwise. All four lists share the index _counter, and OnFinish is raised after the step at the
 * last index of _speed.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallMove : Entity
{
	public delegate void FinishedDel();
	public event FinishedDel OnFinish;
	
	[SerializeField] private List<Vector2> _moveTo;
	[SerializeField] private List<float> _speed;
	[SerializeField] private List<float> _delays;
	[SerializeField] private List<bool> _screenshakes;
	
	private Rigidbody2D _body;
	/// <summary>
	/// Index of the current step into all four lists; only Awake sets it to zero.
	/// </summary>
	private int _counter;

	private void Awake()
	{
		_counter = 0;
		
		_body = GetComponent<Rigidbody2D>();
	}

	public void Move()
	{
		// A target x of exactly zero means a vertical step, so a horizontal move to x = 0 reads as
		// vertical.
		if(_moveTo[0].x != 0)
		{
			StartCoroutine(MoveH());
		}
		else
		{
			StartCoroutine(MoveV());
		}
	}

	private IEnumerator MoveV()
	{
		// Delay
		float t = 0;
		
		while(t < _delays[_counter])
		{
			t += Time.deltaTime;
			
			yield return null;
		}
		
		float end = _moveTo[_counter].y;
		
		int direction = (transform.localPosition.y > end ? -1 : 1);
		
		while(transform.localPosition.y != end)
		{
			// Speed is multiplied by frame time: speed 300 at 60 fps gives 300 × 1/60 = 5 units
			// per second.
			_body.velocity = new Vector2(0, _speed[_counter] * Time.deltaTime * direction);
			
			// Once the body passes the target, it is snapped onto it and stopped, which ends the
			// loop.
			if(direction > 0 && transform.localPosition.y > end || direction < 0 && transform.localPosition.y < end)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, end, transform.localPosition.z);
				
				_body.velocity = Vector2.zero;
			}
			
			yield return null;
		}
		
		// Only vertical steps can shake the camera.
		if(_screenshakes[_counter])
		{
			Main.instance.cameraScript.Shake(0.15f);
		}
		
		//! next
		if(++_counter <= _speed.Count - 1)
		{
			// MoveV or MoveH
			if(_moveTo[_counter].x != 0)
			{
				StartCoroutine(MoveH());
			}
			else
			{
				StartCoroutine(MoveV());
			}
		}
		else
		{	
			// Reached once _counter passes the last index of _speed: with three speeds, the
			// increment after step 2 gives 3, which exceeds 2.
			if(OnFinish != null)
			{
				OnFinish();
			}
		}
	}
	
	private IEnumerator MoveH()
	{
		// Delay
		float t = 0;
		
		while(t < _delays[_counter])
		{
			t += Time.deltaTime;
			
			yield return null;
		}
		
		float end = _moveTo[_counter].x;
		
		int direction = (transform.localPosition.x > end ? -1 : 1);
		
		while(transform.localPosition.x != end)
		{
			// Same as the vertical step, with frame time scaling the speed along x.
			_body.velocity = new Vector2(_speed[_counter] * Time.deltaTime * direction, 0);
			
			if(direction > 0 && transform.localPosition.x > end || direction < 0 && transform.localPosition.x < end)
			{
				transform.localPosition = new Vector3(end, transform.localPosition.y, transform.localPosition.z);
				
				_body.velocity = Vector2.zero;
			}
			
			yield return null;
		}

		//! next
		if(++_counter <= _speed.Count - 1)
		{
			// MoveV or MoveH
			if(_moveTo[_counter].x != 0)
			{
				StartCoroutine(MoveH());
			}
			else
			{
				StartCoroutine(MoveV());
			}
		}
		else
		{
			if(OnFinish != null)
			{
				OnFinish();
			}
		}
	}	
}
