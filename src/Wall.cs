/*
 * A wall that slides vertically between its start height and _y, paired with a partner wall
 * through _wall. The first character to enter starts both walls moving in, unless this wall is
 * already moving. When the last character leaves, both stop where they are. A wall that finishes
 * moving up to _y raises OnPress, and Return sends both walls back to their start heights.
 * _movement holds the single running movement coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wall : Entity
{
	public delegate void PressDel();
	public event PressDel OnPress;
	
	[SerializeField] private Wall _wall;
	[SerializeField] private float _y;
	
	private float _y0;
	private Rigidbody2D _body;
	private IEnumerator _movement;
	/// <summary>
	/// Counts the characters inside, so overlapping entries and exits stop the walls only when the
	/// last one leaves.
	/// </summary>
	private int _characters = 0;

	private void Awake()
	{
		_y0 = transform.localPosition.y;
		
		_body = GetComponent<Rigidbody2D>();
	}
	
	public void MoveOut()
	{	
		Stop();
		
		_movement = MoveRoutine(_y0, false);
		
		StartCoroutine(_movement);
	}

	public void MoveIn()
	{
		Stop();
		
		_movement = MoveRoutine(_y, true);

		StartCoroutine(_movement);
	}

	public void Stop()
	{
		if(_movement != null) 
		{
			StopCoroutine(_movement);
			
			_movement = null;
			
			// Velocity is zeroed as well, because the body would otherwise keep the speed the
			// coroutine gave it.
			_body.velocity = Vector2.zero;
		}
	}

	public void Return()
	{
		MoveOut();
		_wall.MoveOut();
	}

	private IEnumerator MoveRoutine(float y, bool isIn)
	{
		// 2.5 units per second, whatever the frame rate.
		int direction = (y > transform.localPosition.y ? 1 : -1);
		
		while(transform.localPosition.y != y)
		{
			_body.velocity = new Vector2(0, 2.5f * direction);
			
			// Once the body passes the target, it is snapped exactly onto it, which ends the loop
			// on the equality test.
			if(direction < 0 && transform.localPosition.y < y || direction > 0 && transform.localPosition.y > y)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
			}
			
			yield return null;
		}
		
		_body.velocity = Vector2.zero;
		
		_movement = null;
		
		// OnPress fires only for an inward move that went upward. A downward inward move or any
		// outward move raises nothing.
		if(direction == 1 && isIn == true && OnPress != null)
		{
			OnPress();
		}
	}
	
	public override void OnCharacterEnter(ICharacter character)
	{
		_characters++;
		
		if(_characters == 1 && _movement == null)
		{
			MoveIn();
			_wall.MoveIn();
		}
	}
	
	public override void OnCharacterExit(ICharacter character)
	{
		_characters--;
		
		if(_characters == 0)
		{	
			Stop();
			_wall.Stop();
		}
	}
}
