/*
 * A hanging pipe that, one second after its first touch, jolts by switching its body between
 * kinematic and dynamic, then falls, with sounds along the way. Timeline: dynamic from 1 to 1.1 s,
 * kinematic to 1.5 s, dynamic to 1.6 s, kinematic to 2 s, then dynamic for good. The fall sound
 * plays at 2.6 s. Reset restores position and rotation and makes the body kinematic again.
 */
using System.Collections;
using UnityEngine;

public class Pipe: Entity
{
	private Rigidbody2D _body;
	/// <summary>
	/// Lets only the first touch start the sequence until Reset clears it.
	/// </summary>
	private bool _fall;
	private Vector3 _initPos;
	private IEnumerator _delay;

	private void Start()
	{
		_initPos = transform.localPosition;
		_body = GetComponent<Rigidbody2D>();
	}
	public override void Reset ()
	{
		_fall = false;
		// The shaking is stopped and the body made kinematic and still again, so the restored pipe
		// hangs until the next touch.
		if (_delay != null) StopCoroutine(_delay);
		_body.isKinematic = true;
		_body.velocity = Vector2.zero;
		_body.rotation = 0;
		_body.transform.localPosition = _initPos;
	}
	public override void OnCharacterEnter (ICharacter character)
	{
		if(!_fall)
		{
			_fall = true;
			_delay = Delay();
			StartCoroutine(_delay);
		}
	}

	private IEnumerator Delay()
	{
		float t = 0;
		while(t<1)
		{
			t += Time.deltaTime;
			yield return null;
		}
		_body.isKinematic = false;
		SoundManager.instance.Play(SoundManager.instance.pipe1, false , 1f);
		// Each stage waits only while t is inside its window; a large frame delta that jumps past
		// a window skips it and applies the next state at once.
		while(t > 1 && t <1.1f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		_body.isKinematic = true;
		while(t > 1.1f && t <1.5f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		_body.isKinematic = false;
		while(t > 1.5f && t <1.6f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		_body.isKinematic = true;
		SoundManager.instance.Play(SoundManager.instance.pipe2, false , 1f);
		while(t > 1.6f && t <2f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		_body.isKinematic = false;
		while(t<2.6f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		SoundManager.instance.Play(SoundManager.instance.pipeFall, false , 1f);
	}

	public override void Destroy ()
	{
		_body = null;
		base.Destroy ();
	}
}
