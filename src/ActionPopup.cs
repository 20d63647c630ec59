/*
 * Shows a prompt for the gameplay action button that scales in from zero with an overshoot ease
 * over 0.2 seconds. Init picks its look by whether any joystick is connected. With one, it shows
 * the controller glyph sprite. Without, it prints the keyboard key's name and chooses a wide or
 * normal key sprite through IsLong.
 */
using DG.Tweening;
using UnityEngine;
using Rewired;

public class ActionPopup : Entity
{
	[SerializeField] private tk2dTextMesh _text;
	[SerializeField] private tk2dSprite _button;
	[SerializeField] private tk2dSprite _buttonJoystick;

	public override void Init()
	{
		_text.text = string.Empty;
		
		// Any connected joystick switches the whole popup to the controller look.
		bool joystick = ControlsManager.instance.player.controllers.joystickCount > 0;
		
		_button.gameObject.SetActive(!joystick);
		_buttonJoystick.gameObject.SetActive(joystick);
		
		if(joystick == true)
		{
			string spriteStr = ControlsManager.instance.GetControllerGlyphForAction(RewiredActions.Gameplay_Action);
			
			// A null glyph leaves the joystick sprite as it was set in the scene.
			if(spriteStr != null)
			{
				_buttonJoystick.SetSprite(spriteStr);
			}
		}
		else
		{
			KeyCode key = ControlsManager.instance.GetKeyCodeForAction(RewiredActions.Gameplay_Action);
			
			_text.text = key.ToString();
			
			_button.SetSprite(IsLong(key) == true ? "key_long" : "key_normal");
		}
		
		transform.localScale = Vector3.zero;
		
		transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
		
		base.Init();
	}

	/// <summary>
	/// True for the fifteen keys listed below, whose names need the wider sprite: Space gives
	/// "key_long", while A gives "key_normal".
	/// </summary>
	private bool IsLong(KeyCode key)
	{
		bool isLong = false;
		
		if(key == KeyCode.Space || key == KeyCode.LeftShift || key == KeyCode.RightShift || key == KeyCode.KeypadEnter || key == KeyCode.Return || key == KeyCode.CapsLock || key == KeyCode.Tab || key == KeyCode.LeftControl || key == KeyCode.RightControl || key == KeyCode.Escape || key == KeyCode.Backspace || key == KeyCode.UpArrow || key == KeyCode.DownArrow || key == KeyCode.LeftArrow || key == KeyCode.RightArrow)
		{
			isLong = true;
		}
		
		return isLong;
	}
}
