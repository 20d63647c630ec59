/*
 * Pause menu screen. Its continue and options buttons route to the parent menu, and its menu
 * button destroys the level and adds the main menu UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// this class is one of the blocks of the PauseMenuBlock
/// </summary>
public class PauseMenuBlock : MenuBlock
{
	[SerializeField]
	private GardeVo.Button _continue;

	[SerializeField]
	private GardeVo.Button _options;
	[SerializeField]
	private GardeVo.Button _menu;

	public override void Init()
	{
		base.Init();
		_continue.OnClick += OnContinue;
		_options.OnClick += OnOptions;
		_menu.OnClick += OnMenu;
	}
	
	private void OnMenu(GardeVo.Button button)
	{
		LevelManager.instance.Destroy();
		UIManager.instance.Add(UIManager.MAIN_MENU);
	}

	private void OnOptions(GardeVo.Button button)
	{
		_parentMenuBlock.ToOptions();
	}

	private void OnContinue(GardeVo.Button button)
	{
		_parentMenuBlock.ToStart();
	}

	/// <summary>
	/// Exit is overridden to call the parent's Exit instead of switching to a configured exit
	/// block.
	/// </summary>
	public override void Exit()
	{
		_parentMenuBlock.Exit();
	}
}
