/*
 * Shows a hint once, the first time a character enters, either at once or after _delay seconds.
 * Show plays a notification sound, reveals the circle, button and text, and looks up the hint
 * text. _active stops later entries from showing it again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hint : Entity
{
	[SerializeField] private GameObject _circle;
	[SerializeField] private tk2dTextMesh _button;
	[SerializeField] private tk2dTextMesh _text;
	[SerializeField] private float _delay;

	private bool _active;

	private void Show()
	{
		SoundManager.instance.Play(SoundManager.instance.notification);
		
		_button.gameObject.SetActive(true);
		_text.gameObject.SetActive(true);
		_circle.SetActive(true);
		
		// The text object's GameObject name is the lookup key for the hint text.
		_text.text = TextManager.instance.GetHint(_text.gameObject.name);
		_button.text = "!";
	}
	
	private IEnumerator ShowWithDelay()
	{
		float t = 0;
		
		while(t < _delay)
		{
			t += Time.deltaTime;
			
			// The wait sums frame time, so it follows the game's time scale.
			yield return null;
		}
		
		Show();
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		if(_active == false)
		{
			_active = true;
			
			if(_delay != 0)
			{
				StartCoroutine(ShowWithDelay());
			}
			else
			{
				Show();
			}
		}
	}
	
	public override void Destroy()
	{
		_circle = null;
		_button = null;
		_text = null;
		
		base.Destroy();
	}
}
