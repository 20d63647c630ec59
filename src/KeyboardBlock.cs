/*
 * Keyboard rebinding page. Each of the fourteen action buttons, seven primary and seven
 * alternative, opens the key-capture menu for its action. A default button restores the default
 * bindings, and back leaves the block. The action to rebind is taken from the clicked button's
 * GameObject name, so each name must match an action in the Gameplay keyboard map that TypeKeyMenu
 * edits.
 */
using UnityEngine;
using GardeVo;
using Rewired;

public class KeyboardBlock : MenuBlock
{
    [SerializeField]
    private Button _left;
    [SerializeField]
    private Button _right;

    [SerializeField]
    private Button _jump;
    [SerializeField]
    private Button _shoot;
    [SerializeField]
    private Button _clone;
    [SerializeField]
    private Button _switch;
    [SerializeField]
    private Button _select;

    [SerializeField]
    private Button _leftAlternative;
    [SerializeField]
    private Button _rightAlternative;

    [SerializeField]
    private Button _jumpAlternative;
    [SerializeField]
    private Button _shootAlternative;
    [SerializeField]
    private Button _cloneAlternative;
    [SerializeField]
    private Button _switchAlternative;
    [SerializeField]
    private Button _selectAlternative;

    [SerializeField]
    private Button _default;
    [SerializeField]
    private Button _back;

    public override void Init()
    {
        base.Init();

        _jump.OnClick += OnKey;
        _left.OnClick += OnKey;
        _right.OnClick += OnKey;

        _shoot.OnClick += OnKey;
        _clone.OnClick  += OnKey;
        _switch.OnClick += OnKey;
        _select.OnClick += OnKey;

        _jumpAlternative.OnClick += OnKey;
        _leftAlternative.OnClick += OnKey;
        _rightAlternative.OnClick += OnKey;

        _shootAlternative.OnClick += OnKey;
        _cloneAlternative.OnClick += OnKey;
        _switchAlternative.OnClick += OnKey;
        _selectAlternative.OnClick += OnKey;

        _back.OnClick += Back;
        _default.OnClick += OnDefault;
    }

    private void OnDefault(Button button)
    {
        // FocusOn is called again after the reset so this block takes input once more.
        ControlsManager.instance.SetDefaultControls();
        FocusOn();
    }

    private void OnKey(Button button)
    {
        // The menu is added first so that typeKeyMenu can then be placed and told its action. It
        // sits at the UI camera's current height because the options pages move the camera
        // vertically, for example to Y 32 on this page.
        UIManager.instance.Add(UIManager.TYPE_KEY_MENU);

        UIManager.instance.typeKeyMenu.transform.localPosition = new Vector3(0.0f, Main.instance.uiCamera.transform.position.y, 0.0f);
        UIManager.instance.typeKeyMenu.ListenForAction(button.gameObject.name);
    }
}
