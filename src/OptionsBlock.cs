/*
 * Options menu screen that wires its keyboard, gamepad and visuals buttons to the matching
 * parent-menu calls, and its back button to the inherited Back, which exits.
 */
using UnityEngine;

public class OptionsBlock : MenuBlock
{
	[SerializeField]
	private GardeVo.Button _keyboard;
	[SerializeField]
	private GardeVo.Button _gamepad;
	[SerializeField]
	private GardeVo.Button _visuals;
	[SerializeField]
	private GardeVo.Button _back;

	public override void Init()
	{
		// This must run first, because it sets the _parentMenuBlock that the handlers use.
		base.Init();
		_gamepad.OnClick += OnGamepad;
		_keyboard.OnClick += OnKeyboard;
		_visuals.OnClick += OnVisuals;
		_back.OnClick += Back;
	}

	private void OnVisuals(GardeVo.Button button)
	{
		_parentMenuBlock.ToVisuals();
	}

	private void OnGamepad(GardeVo.Button button)
	{
		 _parentMenuBlock.ToGamepad();
	}

	private void OnKeyboard(GardeVo.Button button)
	{
		 _parentMenuBlock.ToKeyboard();
	}
}
