/*
 * A laser that swings sinusoidally around its start position along y, or along x when _h is set,
 * and hits any character it touches. Init stores the start coordinate and initial phase. Update
 * advances the phase, places the laser at _p0 + _distance * sin(phase), and plays a hydraulic
 * sound on the optional audio sources whenever the sine changes sign. A touch calls On, which
 * swaps the ray sprite and pulses its scale; the tween's completion calls Off to restore both.
 */
using UnityEngine;
using DG.Tweening;

public class MovingSensorLaser: Entity
{
	[SerializeField]
	private float _distance;
	[SerializeField]
	private float _speed;
	[SerializeField]
	private int _direction;
	[SerializeField]
	private bool _h;
	[SerializeField]
	private tk2dSprite _ray;

	[SerializeField]
	private AudioSource _as1;
	[SerializeField]
	private AudioSource _as2;

	private bool _active;
	private float _p0;
	private float _phase;
	private int _prevDirection;

	public override void Init ()
	{
		_prevDirection = 1;
		if(!_h)
		{
			_p0 = transform.position.y;
		}
		else
		{
			_p0 = transform.position.x;
		}
		// _direction is the starting phase in radians; 0 starts at the centre.
		_phase = _direction;
		base.Init ();
	}

	private void On()
	{
		SoundManager.instance.Play(SoundManager.instance.laser, false , 1f);
		_ray.SetSprite("movLaser");
		_active = true;
		_ray.transform.DOKill();
		_ray.transform.localScale = new Vector3(_ray.transform.localScale.x,0.5f,1);
		// Eight 0.1 s yo-yo loops give a 0.8 s pulse before Off runs.
		_ray.transform.DOScaleY(1.5f,0.1f).SetLoops(8,LoopType.Yoyo).OnComplete(Off);

	}
	private void Off()
	{
		_ray.transform.DOKill();
		_ray.transform.localScale = new Vector3(_ray.transform.localScale.x,1,1);
		_ray.SetSprite("pixLaser");
		_active = false;
	}

	public override void OnCharacterEnter (ICharacter character)
	{
		character.behavior.state.Hit();
		// The hit always lands, but an active pulse is not restarted, so repeated touches do not
		// lengthen it.
		if(!_active)
		{
			On();
		}
	}

	private void Update()
	{
		// Example: with _p0 = 2, _distance = 3 and phase π/2, sin is 1 and newP = 5.
		float value = Mathf.Sin(_phase+=_speed * Time.deltaTime);

		float newP = _p0 + _distance * value;

		if(!_h)
		{			
			transform.position = new Vector3(transform.position.x, newP, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(newP, transform.position.y, transform.position.z);
		}

		// A value of exactly 0 counts as -1.
		int direction = value > 0 ? 1 : -1;

		// The sign flips as the laser crosses its start position: hydraulic1 entering the positive
		// side, hydraulic2 entering the negative side.
		if(_prevDirection != direction)
		{
			if(value > 0)
			{
				if(_as1 != null)
					_as1.PlayOneShot(SoundManager.instance.hydraulic1);
				if(_as2 != null)
					_as2.PlayOneShot(SoundManager.instance.hydraulic1);
			}
			else
			{
				if(_as1 != null)
					_as1.PlayOneShot(SoundManager.instance.hydraulic2);
				if(_as2 != null)
					_as2.PlayOneShot(SoundManager.instance.hydraulic2);
			}
		}

		_prevDirection = value > 0 ? 1 : -1;
	}

	public override void Destroy ()
	{
		_ray = null;
		_as1 = null;
		_as2 = null;
		base.Destroy ();
	}
}
