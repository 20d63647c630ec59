/*
 * A door that opens its panels and circle while any character is inside and shows an action or tap
 * popup. Selecting it sends the character either through to the linked door or, when none is
 * linked, to the next level. A character that is not rough is subscribed to OnEnterDoor, told to
 * walk in, and the door closes. When the character reports entering, the destination is
 * pre-opened, clones may be cleared, and after a delay MoveCharacterToDoor places the character
 * below the destination. It records a checkpoint there if the destination is one, then plays the
 * exit. A rough character walks in without a subscription, and _selected is reset right away.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NewDoor: Entity, ISelectable
{
	[SerializeField]
	private GameObject _door1;
	[SerializeField]
	private GameObject _door2;
	[SerializeField]
	private GameObject _circle;
	[SerializeField]
	private tk2dSprite _light;
	[SerializeField]
	private tk2dSprite _icon;
	/// <summary>
	/// Destination door; null makes this door lead to the next level.
	/// </summary>
	[SerializeField]
	protected NewDoor _door;
	[SerializeField]
	private bool _checkpoint;
	[SerializeField]
	private bool _clearClones = true;

	private bool _opened = false;
	private Entity _popup;
	private bool _selected;
	private ICharacter _characterToMove;
	/// <summary>
	/// Characters inside; the first to enter opens the door and the last to leave closes it.
	/// </summary>
	private int _characters;

	private void Start()
	{
		// Light and icon start transparent and only show during the clone-clearing pulse.
		_light.color = new Color(_light.color.r,_light.color.g,_light.color.b,0);
		_icon.color = _light.color;
	}
	/// <summary>
	/// Snaps the scales with no tween or sound, so the destination looks already open when the
	/// character appears.
	/// </summary>
	public void PreOpen()
	{
		_door1.transform.localScale = new Vector3(0,1,1);
		_door2.transform.localScale = new Vector3(0,1,1);
		_circle.transform.localScale = Vector3.zero;
		_opened = true;
	}
	private void Open()
	{
		SoundManager.instance.Play(SoundManager.instance.pressure, false , 0.2f);
		_door1.transform.DOScaleX(0, 0.25f);
		_door2.transform.DOScaleX(0, 0.25f);
		_circle.transform.DOScale(Vector3.zero, 0.25f);
		_opened = true;
	}
	private void Close()
	{
		SoundManager.instance.Play(SoundManager.instance.door, false , 0.2f);
		_door1.transform.DOScaleX(1, 0.25f);
		_door2.transform.DOScaleX(1, 0.25f);
		_circle.transform.DOScale(Vector3.one, 0.25f);
		_opened = false;
	}

	private void NavigateCharacterToDoor(ICharacter character)
	{
		if(!character.isRough)
		{
			character.OnEnterDoor += OnEnterDoor;
			character.behavior.InDoor(transform.position);
			Close();
		}
		else
		{
			_selected = false;
			character.behavior.InDoor(transform.position);
		}
	}

	private void OnEnterDoor(object sender, System.EventArgs a)
	{
		_door.PreOpen();
		ICharacter c = sender as ICharacter;
		_characterToMove = c;
		// Unsubscribed so one walk-in causes one transfer.
		c.OnEnterDoor -= OnEnterDoor;
		if(_clearClones)
		{
			// With more than one character, light and icon pulse in and out over 1 s, all
			// characters but the player disappear, and the transfer waits 1 s instead of 0.5 s.
			if(Gameplay.instance.characters.Count >1)
			{
				DOTween.ToAlpha( () => this._light.color, x => this._light.color = x, 1, 0.5f).SetLoops(2,LoopType.Yoyo);
				DOTween.ToAlpha( () => this._icon.color, x => this._icon.color = x, 1, 0.5f).SetLoops(2,LoopType.Yoyo);
				Gameplay.instance.DisappearAllButPlayer();
				DOVirtual.DelayedCall(1f, MoveCharacterToDoor);
			}
			else
			{
				DOVirtual.DelayedCall(0.5f, MoveCharacterToDoor);
			}
		}
		else
		{
			DOVirtual.DelayedCall(0.5f, MoveCharacterToDoor);
		}
	}


	private void MoveCharacterToDoor()
	{
		_selected = false;

		// Lands 0.6 below the destination door's centre, keeping the character's own z.
		Vector3 nextPos = new Vector3(_door.gameObject.transform.position.x, _door.gameObject.transform.position.y - 0.6f, _characterToMove.position.z);
		if(_door.isCheckpoint)
		{
			Gameplay.instance.SetCheckpoint(nextPos, _characterToMove);	
		}
		_characterToMove.MoveInSpace(nextPos);
		_characterToMove.behavior.OutDoor();
		_characterToMove = null;
	}






	// OPEN
	public override void OnCharacterEnter (ICharacter character)
	{	
		_characters++;
		if(!_opened && _characters == 1)
		{
			Open();	
		}
		// Each entering character takes this door as its selectable, but the popup is created only
		// once.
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
		_characters--;
		if(_characters == 0 && _opened)
		{
			Close();
		}
		// Cleared only if the character still points at this door, so leaving does not undo
		// another object's claim.
		if(character.selectable == this)
		{			
			character.selectable = null;
			if(_popup != null)
			{
				RemovePopup();
			}	
		}
	}


	// NEXT LEVEL
	private void OnNextLevel(object sender, System.EventArgs a)
	{
		ICharacter c = sender as ICharacter;
		_characterToMove = c;
		c.OnEnterDoor -= OnNextLevel;
		// The level advances 0.5 s after the character goes in.
		DOVirtual.DelayedCall(0.5f, LevelManager.instance.Next);
	}

	private void NavigateCharacterToNextLevel(ICharacter character)
	{
		if(!character.isRough)
		{
			character.OnEnterDoor += OnNextLevel;
			character.behavior.InDoor(transform.position);
			Close();
		}
		else
		{
			_selected = false;
			character.behavior.InDoor(transform.position);
		}
	}



	public NewDoor door{get{return _door;}}
	public bool isCheckpoint{get {return _checkpoint;}}


	public void Select(ICharacter character)
	{
		// _selected blocks repeat selections during a transfer; MoveCharacterToDoor or the
		// rough-character path clears it again.
		if(! _selected)
		{
			_selected = true;
			if(_door != null)
			{
				if(_popup != null)
				{
					RemovePopup();
				}
				NavigateCharacterToDoor(character);
			}
			else
			{
				NavigateCharacterToNextLevel(character);
			}
		}
	}






	private void AddPopup(string popup)
	{
		_popup =  Gameplay.instance.AddGameobject(popup).GetComponent<Entity>();
		// The popup sits 2.5 units above the door at z -2.
		_popup.gameObject.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2.5f, -2);
	}
	private void RemovePopup()
	{
		_popup.Remove();
		_popup = null;
	}


	public override void Destroy ()
	{
		// Tweens are killed before the references are dropped, so none keep running on these
		// objects.
		_icon.DOKill();
		_light.DOKill();
		_door1.transform.DOKill();
		_door2.transform.DOKill();
		_circle.transform.DOKill();

		_door1 = null;
		_door2 = null;
		_circle = null;
		_light = null;
		_icon = null;
		_door = null;
		_popup = null;
		_characterToMove = null;

		base.Destroy ();
	}
}
