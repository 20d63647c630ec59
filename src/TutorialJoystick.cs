/*
 * Joystick tutorial prompt. Show plays a notification, sets the controller glyph for the named
 * action and the text keyed "tutorial_<type>_Joystick", then scales the prompt in from zero over
 * 0.2 seconds. Destroy kills that scale tween before the object is pooled.
 */
using DG.Tweening;
using UnityEngine;
using Rewired;

public class TutorialJoystick : Entity
{
	[SerializeField] private tk2dSprite _button;
	[SerializeField] private tk2dTextMesh _txt;
	
	public void Show(string type)
	{
		SoundManager.instance.Play(SoundManager.instance.notification);
		
		_txt.gameObject.SetActive(true);
		_button.gameObject.SetActive(true);
		
		string spriteStr = ControlsManager.instance.GetControllerGlyphForAction(type);
		
		// A null glyph keeps the sprite as it was set in the scene.
		if(spriteStr != null)
		{
			_button.SetSprite(spriteStr);
		}
		
		_txt.text = TextManager.instance.GetTutorial("tutorial_" + type + "_Joystick");
		
		transform.localScale = Vector3.zero;
		
		transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
	}

	public override void Destroy()
	{
		transform.DOKill(false);
		
		_button = null;
		_txt = null;
		
		base.Destroy();
	}
}
