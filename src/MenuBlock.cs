using UnityEngine;

/// <summary>
/// this class is one of the blocks of the menu
/// it holds list of the buttons
/// it holds link to the block on the exit (Esc)
/// this class capture rewired input
/// </summary>
public class MenuBlock : MonoBehaviour
{
	public delegate void ExitDel();

	[SerializeField]
	private ButtonList _buttonList;
	[SerializeField]
	private MenuBlock _blockOnExit;
	protected IMenuBlock _parentMenuBlock;

	public ExitDel OnExit;

	/// <summary>
	/// The parent transform needs an IMenuBlock component; without one, Exit hits a null reference.
	/// </summary>
	public virtual void Init()
	{
		_parentMenuBlock = transform.parent.GetComponent<IMenuBlock>();
		_buttonList.Init();
	}

	public virtual void Exit()
	{
		// Listeners run before the parent switches to the exit block.
		if (OnExit != null)
		{
			OnExit();
		}
		_parentMenuBlock.SwitchBlock(_blockOnExit);
	}


	/// <summary>
	/// Must be called every frame, because GetButtonDown is true only in the frame of the press.
	/// </summary>
	public void Step()
	{
		_buttonList.Step();
		// On mobile, Escape (the Android back key) quits the app instead of navigating.
		if (Input.GetKeyDown(KeyCode.Escape) && Main.instance.platform == Main.PLATFORM_MOBILE)
		{
			Application.Quit();
		}
		
        if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_ScrollUp))
        {
			_buttonList.Prev();
		}
		if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_ScrollDown))
		{
			_buttonList.Next();
		}
		if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Select))
		{
			_buttonList.SelectCurrent();
		}
        // Cancel and Menu both leave the block.
        if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Cancel) || ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Menu))
        {
            Exit();
        }
	}

	/// <summary>
	/// Matches the button click signature so it can serve as a Back handler; the button itself is
	/// ignored.
	/// </summary>
	protected void Back(GardeVo.Button button)
	{
		Exit();
	}

	public virtual void FocusOn()
	{
		_buttonList.FocusOn();
	}

	/// <summary>
	/// Empty hook for subclasses.
	/// </summary>
	public virtual void FocusOff()
	{
		
	}
}
