/*
 * When the linked gun is picked up, flashes the screen white, plays an earthquake sound, shakes
 * the camera and drives the floor toward _navPointY at 1.67 units per second. It snaps onto that
 * height on overshoot and then stops the sound. Init subscribes On to the gun's pickup event;
 * Destroy unsubscribes and stops any running move.
 */
using System.Collections;
using UnityEngine;

public class MovingFloor: Entity
{
	[SerializeField]
	private float _navPointY;

	[SerializeField]
	private Gun _gun;

	private Rigidbody2D _body;

	private IEnumerator _move;

	public override void Init ()
	{
		_body = GetComponent<Rigidbody2D>();
		_gun.OnPickup += On;
		base.Init ();
	}

	private IEnumerator Move()
	{
		SoundManager.instance.Play(SoundManager.instance.earthQuake, false , 1f);
		// The direction is fixed at the start of the move, depending on which side of _navPointY
		// the floor is on.
		int direction = transform.localPosition.y > _navPointY ? -1 : 1;
		Main.instance.cameraScript.Shake(5);
		while(transform.localPosition.y != _navPointY)
		{
			_body.velocity = new Vector2(0, 1.67f*direction);
			if(direction > 0 && transform.localPosition.y > _navPointY || direction < 0 && transform.localPosition.y < _navPointY)
			{
				_body.velocity = Vector2.zero;
				transform.localPosition = new Vector3(transform.localPosition.x, _navPointY, transform.localPosition.z);
			}
			yield return null;
		}
		// Cleared on arrival so Destroy only stops a move that is still running.
		_move = null;
		SoundManager.instance.Stop(SoundManager.instance.earthQuake);

	}
	public void On()
	{
		UIManager.instance.WhiteFlash(0.2f,20,0.5f);
		_move = Move();
		StartCoroutine(_move);
	}

	public override void Destroy ()
	{
		if(_move != null)
		{
			StopCoroutine(_move);
			_move = null;
		}
		_gun.OnPickup -= On;
		_gun = null;
		_body = null;
		base.Destroy ();
	}
}
