/*
 * In-game HUD. Init places the gun and clone bars near the top-left corner based on the screen
 * size. UpdateClones and UpdateCapsules write counts into the bars, and ShowText slides a message
 * up from the bottom edge. Step opens the pause menu on the UI menu action. Destroy and Clear both
 * blank the message and kill its tween.
 */
using UnityEngine;
using DG.Tweening;

public class Gui : Menu
{
    [SerializeField]
    private GameObject _gunBar;

    [SerializeField]
    private GameObject _clonesBar;

    [SerializeField]
    private GuiBar _capsules;

    [SerializeField]
    private GuiBar _clones;

    [SerializeField]
    private tk2dTextMesh _text;
    
    private void Awake()
    {
        _id = UIManager.GUI_MENU;
    }

    public void ShowText(string txt)
    {
        // The text starts half a unit above the bottom border and tweens to two units above it
        // over 0.25 s. For a border_y of 9, that is y -8.5 to -7.
        _text.gameObject.transform.localPosition = new Vector3(_text.gameObject.transform.localPosition.x, -Main.instance.border_y + 0.5f, _text.gameObject.transform.localPosition.z);
        _text.gameObject.transform.DOLocalMoveY(-Main.instance.border_y + 2,0.25f);
        _text.text = txt.ToUpper();
    }

    public void HideText()
    {
        _text.text = string.Empty;
    }

    public override void Step()
    {
        if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Menu))
        {
            UIManager.instance.Add(UIManager.PAUSE_MENU);
        }
    }

    public override void Init()
    {
        // Pixels are turned into world units. If resolutionRatio is 320 divided by the width, a
        // 1920 by 1080 screen gives 32 by 18.
        float screenWidth = Screen.width * Main.instance.resolutionRatio * 0.1f;
        float screenHeight = Screen.height * Main.instance.resolutionRatio * 0.1f;

        // The gun bar sits 2.7 in from the left edge and 1.5 down from the top. The clones bar
        // sits one unit below it.
        this._gunBar.transform.localPosition = new Vector3(screenWidth * -0.5f + 2.7f, screenHeight * 0.5f - 1.5f, 0 );
        this._clonesBar.transform.localPosition = new Vector3(screenWidth * -0.5f + 2.7f, _gunBar.transform.localPosition.y - 1f, _gunBar.transform.localPosition.z);

        base.Init();
    }

    public void UpdateClones(int clones, int totalClones)
    {
        this._clones.UpdateText(clones.ToString(), totalClones.ToString());
    }

    public override void Destroy()
    {
        this._text.text = string.Empty;
        this._text.gameObject.transform.DOKill();

        base.Destroy();
    }

    public override void Clear()
    {
        this._text.text = string.Empty;

        this._text.gameObject.transform.DOKill();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        
        ICharacter character = null;

        if (Gameplay.instance.player.controllable != null && Gameplay.instance.player.controllable is ICharacter)
        {
            character = (ICharacter)Gameplay.instance.player.controllable;
        }
    }

    public void UpdateAmmo(int current, int total)
    {
        
    }

    public void UpdateCapsules(int current, int total)
    {
        _capsules.UpdateText(current.ToString(), total.ToString());
    }
}
