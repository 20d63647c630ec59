/*
 * Level exit door that opens only after Ready has been called. It counts the characters inside its
 * trigger. The first one in opens the halves if the door is ready; otherwise the halves shake and
 * the generator vibrates. The last one out closes them. Each entering character gets the door as
 * its selectable, and selecting a ready door walks the character in, closes the door and moves to
 * the next level after half a second.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CircleDoor : Entity, ISelectable
{
	[SerializeField]
	private GameObject _door1;
	[SerializeField]
	private GameObject _door2;

	[SerializeField]
	private tk2dSprite _light;

	[SerializeField]
	private DoorGenerator _generator;

	private bool _openable;
	private Entity _popup;

	/// <summary>
	/// Characters currently inside the trigger; Open runs only when the count goes from zero to
	/// one, and Close only when it returns to zero.
	/// </summary>
	private int _characters;

	public CircleDoor () {
	}

	private void Start ()
	{
		_light.color = new Color(_light.color.r,_light.color.g,_light.color.b,0);
	}
	
	private void Open (ICharacter character)
	{
		SoundManager.instance.Play(SoundManager.instance.pressure, false, 0.2f, 32);

		_door1.transform.DOKill();
		_door2.transform.DOKill();

		_door1.transform.DOScaleX(0,0.2f);
		_door2.transform.DOScaleX(0,0.2f);
	}

	public void Light ()
	{
		// The light's fades have the sprite as their target, so this stops the one running.
		DOTween.Kill(_light);

		_light.color = new Color(_light.color.r,_light.color.g,_light.color.b,1);
		
		DOTween.ToAlpha(() => {return _light.color;} , x => {_light.color = x;}, 0, 0.25f).SetTarget(_light);
	}

	public void Ready ()
	{
		DOTween.Kill(_light);
		
		_openable = true;
		
		DOTween.ToAlpha(() => {return _light.color;} , x => {_light.color = x;}, 1, 0.25f).SetTarget(_light);
	}

	private void Close ()
	{
		SoundManager.instance.Play(SoundManager.instance.door, false, 0.2f, 32);

		_door1.transform.DOKill();
		_door2.transform.DOKill();

		_door1.transform.DOScaleX(1,0.1f);
		_door2.transform.DOScaleX(1,0.1f);
	}

	private IEnumerator NavigateCharacterToDoor (ICharacter character)
	{
		character.behavior.InDoor(transform.localPosition);

		Close();
		
		float secs = 0;
		
		while (secs < 0.5f)
		{
			secs += Time.deltaTime;
			
			yield return null;
		}

		LevelManager.instance.Next();
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		_characters++;

		if (_openable)
		{
			if (_characters == 1)
			{
				Open(character);
			}
			
			// Only one popup exists at a time, and its type follows the platform.
			if (_popup == null)
			{
				if (Main.instance.platform == Main.PLATFORM_PC)
				{
					AddPopup(CGameObject.POPUP_ACTION);
				}
				else
				{
					AddPopup(CGameObject.POPUP_TAP);
				}
			}
		}
		else
		{
			_door1.transform.DOKill();
			_door2.transform.DOKill();
			
			_door1.transform.DOScaleX(0.8f,0.1f).SetLoops(3,LoopType.Yoyo);
			_door2.transform.DOScaleX(0.8f,0.1f).SetLoops(3,LoopType.Yoyo);
			_generator.SingleVibrate();
		}

		// This is set even when the door is not ready; Select then only removes a popup.
		character.selectable = this;
	}

	public override void OnCharacterExit(ICharacter character)
	{
		_characters--;

		if (_characters == 0)
		{
			Close();
		}

		// Another character may hold the door as its selectable, so the popup is removed only when
		// the leaving character still held this door.
		if (character.selectable == this)
		{
			character.selectable = null;
			
			if (_popup != null)
			{
				RemovePopup();
			}
		}
	}

	public void Select(ICharacter character)
	{
		if (_popup != null)
		{
			RemovePopup();
		}

		if (_openable)
		{
			SoundManager.instance.Play(SoundManager.instance.door, false, 1f, 32);
			StartCoroutine(NavigateCharacterToDoor(character));
		}
	}
	
	private void AddPopup (string popup)
	{
		_popup = Gameplay.instance.AddGameobject(popup).GetComponent<Entity>();
		// The popup sits 2.5 units above the door, at z -2.
		_popup.gameObject.transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y + 2.5f,-2);
	}
	
	private void RemovePopup ()
	{
		_popup.Remove();
		_popup = null;
	}

	public override void Destroy ()
	{
		_door1.transform.DOKill();
		_door2.transform.DOKill();
		DOTween.Kill(_light);

		_door1 = null;
		_door2 = null;
		_generator = null;
		_popup = null;
		_light = null;
		
		base.Destroy ();
	}
}
