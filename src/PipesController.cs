/*
 * A lever the player selects to lower it 0.8 units, start the linked PipesPlatform's descent and
 * play the optional speaker. Any later selection plays a short-circuit sound, snaps the lever to
 * its lowered spot, jiggles it and fires sparks. Entering characters take the lever as their
 * selectable and get one popup. Leaving removes both only if the character still points here.
 * OnCharacterRemove drops the popup without touching any character.
 */
using UnityEngine;
using DG.Tweening;

public class PipesController: Entity, ISelectable
{
	[SerializeField]
	private GameObject _lever;
	[SerializeField]
	private PipesPlatform _platform;
	[SerializeField]
	private Speaker _speaker;
	[SerializeField]
	private ParticleSystem _sparks;

	private Entity _popup;
	private bool _active;
	/// <summary>
	/// Stored so the lowered spot can be rebuilt as init y - 0.8.
	/// </summary>
	private Vector3 _leverInitPos;

	public override void Init ()
	{
		_leverInitPos = _lever.transform.localPosition;
		base.Init ();
	}

	public void On()
	{
		SoundManager.instance.Play(SoundManager.instance.lever, false , 0.5f);
		_active = true;
		// The target comes from the current position, so it is read at the moment of the first
		// selection.
		_lever.transform.DOLocalMoveY(_lever.transform.localPosition.y - 0.8f, 0.5f);
		_platform.Move();
		if(_speaker != null)
		{
			_speaker.Play();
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
		if(!_active)
		{
			On();
		}
		else
		{
			SoundManager.instance.Play(SoundManager.instance.shortCircuit, false , 0.5f);
			_lever.transform.DOKill();
			// Snapping first settles an interrupted lowering tween, then the lever dips 0.1 and
			// returns within 0.2 s.
			_lever.transform.localPosition = new Vector3(_leverInitPos.x, _leverInitPos.y - 0.8f, _leverInitPos.z);
			_lever.transform.DOLocalMoveY(_lever.transform.localPosition.y - 0.1f, 0.1f).SetLoops(2,LoopType.Yoyo);
			_sparks.Play();
		}
	}





	private void AddPopup(string popup)
	{
		_popup =  Gameplay.instance.AddGameobject(popup).GetComponent<Entity>();
		_popup.gameObject.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2.5f, -2);
	}
	private void RemovePopup()
	{
		_popup.Remove();
		_popup = null;
	}

	public override void Destroy ()
	{
		_lever = null;
		_platform = null;
		_popup = null;
		_speaker = null;
		_sparks = null;
		base.Destroy ();
	}
}
