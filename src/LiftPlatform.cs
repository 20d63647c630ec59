/*
 * Counts the characters standing on the platform. The first to arrive fades the light in and sends
 * the platform up to _topBoundary, and the last to leave fades it out and sends it back down to
 * _bottomBoundary. Each move is a coroutine that sets the rigidbody velocity every frame and snaps
 * onto the boundary once it is passed. On and Off stop any running move before starting a new one,
 * so only one coroutine drives the body.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LiftPlatform: Entity
{
	[SerializeField]
	private tk2dSprite _light;
	[SerializeField]
	private float _topBoundary;
	[SerializeField]
	private float _bottomBoundary;

	private Rigidbody2D _body;
	/// <summary>
	/// Characters currently on the platform; only the step from 0 to 1 or from 1 to 0 starts a
	/// move.
	/// </summary>
	private int _characters;

	private IEnumerator _move;

	private float _speed = 3.3f;

	public override void Init ()
	{
		// Alpha 0 keeps the light hidden until the first character arrives.
		_light.color = new Color(255f,255f,255f,0f);
		_body = GetComponent<Rigidbody2D>();
		base.Init ();
	}

	public override void OnCharacterEnter (ICharacter character)
	{
		_characters++;
		if(_characters == 1)
		{
			On();
		}
	}

	public override void OnCharacterExit (ICharacter character)
	{
		_characters--;
		if(_characters == 0)
		{
			Off();
		}
	}

	private IEnumerator Move(float boundary)
	{
		// Chosen once per move: -1 when above the boundary, otherwise 1.
		float direction = transform.localPosition.y > boundary ? -1 : 1;

		while(transform.localPosition.y != boundary)
		{
			// Speed is in units per second, whatever the frame rate.
			_body.velocity = new Vector2(0, _speed * direction);
			// Overshoot snap: moving up toward 2.0, a frame ending at 2.05 zeroes the velocity and
			// sets y to 2.0, so the loop test ends the move.
			if(direction < 0 && transform.localPosition.y < boundary || direction > 0 && transform.localPosition.y > boundary)
			{
				_body.velocity = Vector2.zero;
				transform.localPosition = new Vector3(transform.localPosition.x, boundary, transform.localPosition.z);
			}
			yield return null;
		}
		_body.velocity = Vector2.zero;
		transform.localPosition = new Vector3(transform.localPosition.x, boundary, transform.localPosition.z);
	}

	private void On()
	{
		DOTween.ToAlpha( () => this._light.color, x => this._light.color = x, 1f, 0.25f);
		// A reversal mid-trip stops the old coroutine and zeroes velocity first, so the two moves
		// never fight over the body.
		if(_move != null)
		{
			StopCoroutine(_move);
			_move = null;
			_body.velocity = Vector2.zero;
		}
		_move = Move(_topBoundary);
		StartCoroutine(_move);
	}
	private void Off()
	{
		DOTween.ToAlpha( () => this._light.color, x => this._light.color = x, 0f, 0.25f);
		if(_move != null)
		{
			StopCoroutine(_move);
			_move = null;
			_body.velocity = Vector2.zero;
		}
		_move = Move(_bottomBoundary);
		StartCoroutine(_move);
	}
}
