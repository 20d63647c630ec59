/*
 * A trigger that spawns a tutorial prompt at its own position when a character enters, after
 * _delay seconds when that is positive. AddPC picks the joystick or keyboard prompt by whether any
 * joystick is connected. It passes the trigger's GameObject name to the prompt as the action type.
 */
using DG.Tweening;
using UnityEngine;
using Rewired;

public class Tutorial : Entity
{
	[SerializeField] private float _delay;

	private bool _active;

	public override void OnCharacterEnter(ICharacter character)
	{
		if(_delay > 0)
		{
			// Invoke calls AddPC by its method name, so renaming the method breaks the delayed
			// path.
			Invoke("AddPC", _delay);
		}
		else
		{
			AddPC();
		}
		
		gameObject.SetActive(false);
	}

	private void AddPC()
	{		
		if(ControlsManager.instance.player.controllers.joystickCount > 0)
		{
			var pc = Gameplay.instance.AddGameobject("tutorialJoystick");
			
			pc.transform.localPosition = transform.localPosition;
			
			TutorialJoystick tutorial = pc.GetComponent<TutorialJoystick>();
			
			// The trigger's name serves as both the action name and part of the tutorial text key.
			tutorial.Show(gameObject.name);
		}
		else
		{
			var pc = Gameplay.instance.AddGameobject("tutorialKeyboard");
			
			pc.transform.localPosition = transform.localPosition;
			
			TutorialKeyboard tutorial = pc.GetComponent<TutorialKeyboard>();
			
			tutorial.Show(gameObject.name);
		}
	}
}
