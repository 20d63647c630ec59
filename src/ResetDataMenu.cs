/*
 * Yes/no confirmation for wiping save data. Yes resets the stored data and restores the default
 * controls, and both answers close the menu. Step drives the button list from scroll, select and
 * cancel input.
 */
using UnityEngine;
using DG.Tweening;
using GardeVo;

public class ResetDataMenu : Menu
{
    [SerializeField]
    private ButtonList _buttonList;
    [SerializeField]
    private Button _yes;
    [SerializeField]
    private Button _no;

    public override void Init()
    {
        _id = UIManager.RESET_DATA_MENU;
        // The list is set up before base Init runs, after the id is assigned.
        _buttonList.Init();
        _yes.OnClick += OnYes;
        _no.OnClick += OnNo;

        base.Init();
    }

    private void OnYes(Button b)
    {
        // Controls are reset along with the data, so the live bindings match the wiped save.
        DataManager.instance.ResetData();
        ControlsManager.instance.SetDefaultControls();

        Exit();
    }

    private void OnNo(Button b)
    {
        Exit();
    }

    private void Exit()
    {
        Remove();
        // Fades out in 0.1 s and destroys itself when the fade ends, after Remove has taken it off
        // the menu stack.
        FadeOut(0.1f, 0.0f, Destroy);
    }

    protected override void OnEnable()
    {
        FadeIn(0.9f);

        base.OnEnable();
    }

    public override void Step()
    {
        // The buttons are stepped before the input checks, so the list is up to date before it is
        // moved or selected this frame.
        _buttonList.Step();

        if(ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_ScrollDown))
        {
            _buttonList.Next();
        }
        if(ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_ScrollUp))
        {
            _buttonList.Prev();
        }
        if(ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Cancel) || ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Menu))
        {
            Exit();
        }
        if(ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Select))
        {
            _buttonList.SelectCurrent();
        }
    }
}
