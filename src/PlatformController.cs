/*
 * A lever paired with a partner controller and a TrainPlatform. Selecting it flips _direction,
 * moves the lever to 0.5 when positive or -0.1 otherwise, and calls the partner's Switch. It then
 * sends the platform to _y1 when positive or _y0 otherwise. A broken lever only plays a short
 * circuit, fires sparks if present and jiggles.
 */
using UnityEngine;
using DG.Tweening;

public class PlatformController: Entity, ISelectable
{
	[SerializeField]
	private GameObject _lever;
	[SerializeField]
	private TrainPlatform _platform;
	[SerializeField]
	private PlatformController _controller;
	[SerializeField]
	private bool _broken;
	[SerializeField]
	private float _y0;
	[SerializeField]
	private float _y1;

	[SerializeField]
	private ParticleSystem _sparkles;

	private Entity _popup;
	[SerializeField]
	private float _direction = 1;

	private void Trigger()
	{
		if(!_broken)
		{
			SoundManager.instance.Play(SoundManager.instance.lever, false , 0.35f);
			_direction *= -1;
			_lever.transform.DOKill();
			_lever.transform.DOLocalMoveY(_direction > 0 ? 0.5f : -0.1f, 0.25f);
			// The partner gets Switch, not Trigger, so it mirrors the lever without moving the
			// platform again or calling back.
			_controller.Switch();
			_platform.MoveTo(new Vector3(0,_direction > 0 ? _y1 : _y0,0));

		}
		else
		{
			SoundManager.instance.Play(SoundManager.instance.shortCircuit, false , 0.5f);
			if(_sparkles != null)
			{
				_sparkles.Play();
			}
			_lever.transform.DOKill();
			_lever.transform.DOLocalMoveY(0.3f, 0.1f).SetLoops(2,LoopType.Yoyo);
		}
	}
	/// <summary>
	/// Flips and animates the lever silently to keep the pair in step; a broken partner only sparks
	/// and jiggles.
	/// </summary>
	public void Switch()
	{
		if(!_broken)
		{
			_direction *= -1;
			_lever.transform.DOKill();
			_lever.transform.DOLocalMoveY(_direction > 0 ? 0.5f : -0.1f, 0.25f);
		}
		else
		{
			if(_sparkles != null)
			{
				_sparkles.Play();
			}
			_lever.transform.DOKill();
			_lever.transform.DOLocalMoveY(0.3f, 0.1f).SetLoops(2,LoopType.Yoyo);
		}
	}

	public override void OnCharacterEnter (ICharacter character)
	{
		character.selectable = this;
		if(_popup == null)
		{
			if(Main.instance.platform == Main.PLATFORM_PC)
			{
				AddPopup(CGameObject.POPUP_ACTION);
			}
			else
			{
				AddPopup(CGameObject.POPUP_TAP);
			}
		}
	}

	public override void OnCharacterExit (ICharacter character)
	{
		if(character.selectable == this)
		{			
			character.selectable = null;
			if(_popup != null)
			{
				RemovePopup();
			}	
		}
	}
	public void OnCharacterRemove()
	{
		if(_popup != null)
		{
			RemovePopup();
		}
	}


	public void Select(ICharacter character)
	{
		Trigger();
	}





	private void AddPopup(string popup)
	{
		_popup =  Gameplay.instance.AddGameobject(popup).GetComponent<Entity>();
		// Placed from the lever's world position, 2.5 units above, at z -2.
		_popup.gameObject.transform.localPosition = new Vector3(transform.position.x, transform.position.y + 2.5f, -2);
	}
	private void RemovePopup()
	{
		_popup.Remove();
		_popup = null;
	}

	public override void Destroy ()
	{
		_lever.transform.DOKill();
		_lever = null;
		_platform = null;
		_popup = null;
		_controller = null;
		base.Destroy ();
	}
}
