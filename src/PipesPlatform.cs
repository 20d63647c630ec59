/*
 * When Move is called, lowers the platform at 0.83 units per second with a looping sound down to
 * _moveTo. It then shakes the local earthquake and drops the platform at 16.7 units per second to
 * _fallTo, playing a stop sound on landing. Both phases only move down and snap onto their target
 * once below it, so each target must lie below the platform's position at that point.
 */
using System.Collections;
using UnityEngine;

public class PipesPlatform: Entity
{
	[SerializeField]
	private float _moveTo;
	[SerializeField]
	private float _fallTo;
	[SerializeField]
	private AudioSource _as;
	[SerializeField]
	private EarthquakeLocal _eq;

	private Rigidbody2D _body;


	public override void Destroy ()
	{
		_as = null;
		_eq = null;
		_body = null;
		base.Destroy ();
	}

	public override void Init ()
	{
		_body = GetComponent<Rigidbody2D>();
		// The platform's audio source is registered with the sound manager.
		SoundManager.instance.AddGameplayAudioSource(_as);
		base.Init ();
	}

	public void Move()
	{
		StartCoroutine(MoveRoutine());
	}

	private IEnumerator MoveRoutine()
	{
		_as.Play();
		while(transform.localPosition.y != _moveTo)
		{
			_body.velocity = new Vector2(0, -0.83f);
			if(transform.localPosition.y < _moveTo)
			{
				_body.velocity = Vector2.zero;
				transform.localPosition = new Vector3(transform.localPosition.x, _moveTo, transform.localPosition.z);
			}
			yield return null;
		}
		_as.Stop();
		StartCoroutine(Fall());
	}

	private IEnumerator Fall()
	{
		_eq.Shake();
		while(transform.localPosition.y != _fallTo)
		{
			_body.velocity = new Vector2(0, -16.7f);
			if(transform.localPosition.y < _fallTo)
			{
				_body.velocity = Vector2.zero;
				transform.localPosition = new Vector3(transform.localPosition.x, _fallTo, transform.localPosition.z);
			}
			yield return null;
		}
		SoundManager.instance.Play(SoundManager.instance.stop, false , 1f);
	}
}
