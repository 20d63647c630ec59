/*
 * Box whose optional hum is registered with the sound manager on Init. Off turns the box dark,
 * starts its sparks and silences the hum, ending with a one-shot sound. Both uses of the hum check
 * it for null.
 */
using UnityEngine;

public class CircuitBox : Entity
{
	[SerializeField]
	private GameObject _light;
	[SerializeField]
	private ParticleSystem _sparks;
	[SerializeField]
	private AudioSource _hum;

	public CircuitBox () {
	}
	
	public override void Init ()
	{
		if (_hum != null)
		{
			SoundManager.instance.AddGameplayAudioSource(_hum);
		}

		base.Init ();
	}

	public void Off ()
	{
		_light.SetActive (false);

		_sparks.Play ();

		if (_hum != null)
		{
			_hum.Stop();
			_hum.PlayOneShot(SoundManager.instance.humEnded);
		}
	}

	public override void Destroy ()
	{
		_light = null;
		_hum = null;
		_sparks = null;

		base.Destroy ();
	}
}
