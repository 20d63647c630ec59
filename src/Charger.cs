/*
 * Charges up over three hits and then launches a capsule. While the charger is not busy, each of
 * the first two hits adds 300 degrees per second of wheel spin, starts or raises a looping hum and
 * flashes the highlight. The third hit sets the spin to 2000, marks the charger busy and calls
 * Charge, whose pulse ends in AddCapsule. AddCapsule throws the capsule, resets the wheel and
 * starts Recharge; when that wheel clip ends, Charged flips the wheel and clears the busy flag.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class Charger : Entity
{
	[SerializeField]
	private AudioSource _as;

	[SerializeField]
	private Vector2 _launchImpulse;

	[SerializeField]
	private float _launchPower = 100f;

	[SerializeField]
	private tk2dSprite _light;
	[SerializeField]
	private GameObject _wheel;
	[SerializeField]
	private tk2dSprite _wheelOn;
	[SerializeField]
	private tk2dSpriteAnimator _wheelAnimator;
	[SerializeField]
	private List<GameObject> _capsules;
	[SerializeField]
	private GameObject _point;

	/// <summary>
	/// Hits counted toward the next launch; AddCapsule sets it back to zero.
	/// </summary>
	private int _hits;

	/// <summary>
	/// True from the third hit until CompleteRecharge; while it is true, Hit skips the counting and
	/// only makes the base call.
	/// </summary>
	private bool _active;

	private Vector3 _wheelInitPos;

	private float _rotationSpeed;

	public Charger () {
	}

	public override void Init ()
	{
		_rotationSpeed = 0;

		_wheelOn.color = new Color(1,1,1,0);
		_light.color = new Color(1,1,1,0);

		_wheelInitPos = _wheel.transform.localPosition;

		_wheelAnimator.Play ("chargerWheelOff");
		
		// In Charged, only the end of the chargerWheel clip that Recharge starts has any effect.
		_wheelAnimator.AnimationCompleted = Charged;

		if (_as != null)
		{
			SoundManager.instance.AddGameplayAudioSource(_as);
		}

		base.Init ();
	}
	
	private void Charge ()
	{
		// Stopping here ends the looping hum that the first hit started.
		_as.Stop();
		_as.volume = 0.75f;
		_as.PlayOneShot(SoundManager.instance.chargerEngine);

		_wheel.transform.DOKill();
		DOTween.Kill(_wheelOn);

		// Ten loops of 0.1 seconds, so the capsule launches about one second after the third hit.
		_wheel.transform.DOScale(new Vector3(1.25f,1.25f,1),0.1f).SetLoops(10).OnComplete(AddCapsule);
		
		DOTween.ToAlpha(() => {return _wheelOn.color;} , x => {_wheelOn.color = x;}, 1, 0.25f);
		DOTween.ToAlpha(() => {return _light.color;} , x => {_light.color = x;}, 1, 0.25f).SetDelay(1);

		if (_capsules != null && _capsules.Count > 0)
		{
			for (int i = 0; i < _capsules.Count; i++)
			{
				// Each capsule drops 1.2, but one that would end below -2 first jumps to 3 and so
				// lands at 1.8. For example, y -1.5 would give -2.7, so it wraps to 1.8 instead.
				float yPos = _capsules[i].transform.localPosition.y - 1.2f;

				if (yPos < -2) 
				{
					_capsules[i].transform.localPosition = new Vector3(_capsules[i].transform.localPosition.x,3,_capsules[i].transform.localPosition.z);
					yPos = _capsules[i].transform.localPosition.y - 1.2f;
				}
				
				_capsules[i].transform.DOLocalMoveY(yPos,0.5f);
				
			}
		}
	}

	private void Recharge ()
	{
		_wheelAnimator.Play ("chargerWheel");
		StartCoroutine (ChargeSteps());
		
	}

	private IEnumerator ChargeSteps ()
	{
		float secs = 0;

		while (secs < 0.2f)
		{
			secs += Time.deltaTime;
			
			yield return null;
		}

		int i = 0;

		while (i < 8)
		{
			i++;

			_as.volume = 0.25f;
			_as.PlayOneShot(SoundManager.instance.bip);

			yield return new WaitForSeconds(0.2f);
		}

		_as.volume = 0.5f;
		_as.PlayOneShot(SoundManager.instance.bipLong);
	}

	private void Charged (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (clip.name == "chargerWheel")
		{
			// Both tweens start now: the wheel squashes to zero in 0.15 seconds and swaps to the
			// off clip, then from 0.2 seconds grows back, after which hits count again.
			_wheel.transform.DOScaleY(0,0.15f).OnComplete(PlayWheelOtherSide);
			_wheel.transform.DOScaleY(1,0.15f).SetDelay(0.2f).OnComplete(CompleteRecharge);
		}
	}

	private void PlayWheelOtherSide ()
	{
		_wheelAnimator.Play ("chargerWheelOff");
	}

	private void CompleteRecharge ()
	{
		_active = false;
	}

	private void Update ()
	{
		_wheel.transform.Rotate(0,0,_rotationSpeed * Time.deltaTime);
	}
	
	public override void Hit ()
	{
		if (!_active)
		{
			if (++_hits < 3)
			{
				if (_hits == 1)
				{
					_as.clip = SoundManager.instance.chargerCore;
					_as.loop = true;
					_as.volume = 0.25f;
					_as.Play();
				}
				else if (_hits == 2)
				{
					_as.volume = 0.5f;
				}

				_rotationSpeed += 300;
				
				DOTween.Kill(_wheelOn);
				
				_wheelOn.color = new Color(1,1,1,1);
				
				DOTween.ToAlpha(() => {return _wheelOn.color;} , x => {_wheelOn.color = x;}, 0, 0.25f);
			}
			else
			{
				_rotationSpeed = 2000;
				_active = true;
				
				Charge ();
			}
		}
		
		base.Hit ();
	}

	private void AddCapsule ()
	{
		_wheel.transform.rotation = Quaternion.identity;
		_rotationSpeed = 0;
		
		_hits = 0;

		_wheel.transform.DOKill();
		DOTween.Kill(_wheelOn);

		DOTween.ToAlpha(() => {return _wheelOn.color;} , x => {_wheelOn.color = x;}, 0, 0.25f);

		DOTween.ToAlpha(() => {return _light.color;} , x => {_light.color = x;}, 0, 0.25f);
		
		_wheel.transform.localPosition = _wheelInitPos;
		_wheel.transform.localScale = Vector3.one;

		GameObject go = Gameplay.instance.AddGameobject(CGameObject.CAPSULE);
		go.transform.localPosition = _point.transform.position;
		
		Capsule c = go.GetComponent <Capsule>();

		// Each axis draws its own factor between 10 and 15 times _launchPower (1000 to 1500 at the
		// default 100) and scales it by that axis of _launchImpulse.
		c.body.AddForce(new Vector2(UnityEngine.Random.Range (10 * _launchPower,15 * _launchPower) * _launchImpulse.x,UnityEngine.Random.Range (10 * _launchPower,15 * _launchPower) * _launchImpulse.y));

		c.body.AddTorque(UnityEngine.Random.Range (-5000,5000));
		
		_wheel.transform.DOScaleY(0,0.15f);
		_wheel.transform.DOScaleY(1,0.15f).SetDelay(0.2f).OnComplete(Recharge);
	}

	public override void Destroy ()
	{
		_as = null;
		_light = null;
		_wheel = null;
		_wheelOn = null;
		_wheelAnimator = null;
		_capsules.Clear();
		_capsules = null;
		_point = null;

		base.Destroy ();
	}
}
