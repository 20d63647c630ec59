/*
 * In-game pause screen built from blocks. OnEnable freezes time, pauses sounds and gameplay,
 * switches controls to UI, shows the main block and fades in. The To methods switch blocks through
 * SwitchBlock, and Step forwards input to the visible block and the IGG button. Continue fades out
 * before Destroy, which restores play only while a level exists. The Menu button instead destroys
 * the level and adds the main menu.
 */
using UnityEngine;

public class PauseMenu : Menu, IMenuBlock
{
    [SerializeField]
    private MenuBlock _mainBlock;

    [SerializeField]
    private MenuBlock _optionsBlock;

    [SerializeField]
    private MenuBlock _gamepadBlock;

    [SerializeField]
    private MenuBlock _keyboardBlock;

    [SerializeField]
    private MenuBlock _visualsBlock;

    [SerializeField]
    private GardeVo.Button _continue;

    [SerializeField]
    private GardeVo.Button _menu;

    [SerializeField]
    private SimpleButton _igg;

    /// <summary>
    /// OnEnable sets this to the main block each time the menu opens.
    /// </summary>
    private MenuBlock _currentBlock;

    public override void Init()
    {
        this._id = UIManager.PAUSE_MENU;

        this._mainBlock.Init();
        this._optionsBlock.Init();
        this._gamepadBlock.Init();
        this._keyboardBlock.Init();
        this._visualsBlock.Init();

        this._continue.OnClick += this.Continue;

        this._menu.OnClick += this.Menu;

        this._igg.Init();
        this._igg.OnClick += Main.instance.ToIGG;

        base.Init();
    }

    public override void SwitchBlock(MenuBlock newBlock)
    {
        // A null block is ignored, so the current block stays shown.
        if (newBlock != null)
        {
            if (this._currentBlock != null) this._currentBlock.gameObject.SetActive(false);
            this._currentBlock = newBlock;
            this._currentBlock.gameObject.SetActive(true);
        }
    }

    public override void Unpause()
    {
        if (this._currentBlock != null)
        {
            this._currentBlock.FocusOn();
        }

        base.Unpause();
    }

    public override void Pause()
    {       
        base.Pause();
    }

    private void Menu(GardeVo.Button button)
    {
        LevelManager.instance.Destroy();
        UIManager.instance.Add(UIManager.MAIN_MENU);
    }

    private void Continue(GardeVo.Button button)
    {
        this.Exit();
    }

    private void Controls(GardeVo.Button button)
    {
        UIManager.instance.Add(UIManager.CONTROLS_MENU);
    }

    protected override void OnEnable()
    {
        // Each opening restarts on the main block.
        this._currentBlock = _mainBlock;
        this._currentBlock.gameObject.SetActive(true);

        ControlsManager.instance.ToUI();
        Gameplay.instance.Pause();

        // Every fade here uses unscaled tweens, so a zero timeScale does not stall it.
        Time.timeScale = 0f;
        SoundManager.instance.PauseAllSounds();

        FadeIn(0.5f);

        base.OnEnable();
    }

    public override void Step()
    {
        _igg.Step();
        _currentBlock.Step();
    }

    public void ToCredits()
    {

    }

    public void ToTrophees()
    {

    }

    public void ToOptions()
    {
        SwitchBlock(_optionsBlock);
    }

    public void ToKeyboard()
    {
        SwitchBlock(_keyboardBlock);
    }

    public void ToVisuals()
    {
        SwitchBlock(_visualsBlock);
    }

    public void ToGamepad()
    {
        SwitchBlock(_gamepadBlock);
    }

    public void ToContinue()
    {
        this.Exit();
    }

    public void ToResetData()
    {

    }

    public void ToStart()
    {

    }

    public void ToLevels()
    {
       
    }

    public void Exit()
    {
        Remove();
        FadeOut(0.25f, 0, Destroy);
       
    }

    public override void Destroy()
    {
        base.Destroy();

        // With no level loaded, time stays at zero and controls stay in UI mode.
        if (LevelManager.instance.level != null)
        {
            Time.timeScale = 1f;
            SoundManager.instance.ResumeAllSounds();
            ControlsManager.instance.ToGameplay();
            Gameplay.instance.Resume();
        }
    }
	
}
