/*
 * Root of the title screen. It owns the menu blocks, shows one at a time as the current block, and
 * forwards Step to it and to the four mouse buttons. Navigation slides the UI camera and three
 * wire layers with half-second tweens: sideways to the levels page and vertically to the keyboard
 * page. Each block's exit event slides them back. Picking a level stores its index and then either
 * plays the intro video or loads at once. Video completion, the skip block and the no-video branch
 * all end in LoadLevel, which resets the camera and video before loading.
 */
using UnityEngine;
using DG.Tweening;

public class MainMenu : Menu, IMenuBlock
{
    [SerializeField]
    private SimpleButton _igg;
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
    private MenuBlock _levelsBlock;
    [SerializeField]
    private MenuBlock _skipBlock;
    [SerializeField]
    private GameObject _viniette;
    [SerializeField]
    private MyVideo _video;
    [SerializeField]
    private AudioSource _as;

    [SerializeField]
    private GameObject _wiresFront;
    [SerializeField]
    private GameObject _wires1;
    [SerializeField]
    private GameObject _wires2;

    [SerializeField]
    private SimpleButton _help;
    [SerializeField]
    private SimpleButton _twitter;
    [SerializeField]
    private SimpleButton _gardevo;

    /// <summary>
    /// Index chosen in SetLevelNumAndPlayVideo, kept until LoadLevel runs after the video, after a
    /// skip or right away.
    /// </summary>
    private int _levelToLoad;

    /// <summary>
    /// The block that receives Step and focus. It is null from the level pick until the skip block
    /// appears, so no block handles input in that span.
    /// </summary>
    private MenuBlock _currentBlock;

    public MyVideo Video
    {
        get
        {
            return _video;
        }
    }

    public override void Init()
    {
        // Every block is initialised here, before any of them is shown, so their button events are
        // wired once per Init.
        _id = UIManager.MAIN_MENU;

        _mainBlock.Init();
        _optionsBlock.Init();
        _gamepadBlock.Init();
        _keyboardBlock.Init();
        _visualsBlock.Init();
        _levelsBlock.Init();
        _skipBlock.Init();

        _video.Init();
        _video.OnComplete += LoadLevel;

        // Leaving the levels page returns along X and leaving the keyboard page returns along Y,
        // matching the axis each page was entered on.
        _levelsBlock.OnExit += MoveToMenu;
        _keyboardBlock.OnExit += MoveToOptions;

        _igg.Init();
        _igg.OnClick += Main.instance.ToIGG;

        _help.Init();
        _help.OnClick += Main.instance.ToIGG;
        // The help button stays hidden until the intro video starts. Add hides it again whenever
        // the menu is shown.
        _help.gameObject.SetActive(false);

        _twitter.Init();
        _twitter.OnClick += Main.instance.ToTwitter;

        _gardevo.Init();
        _gardevo.OnClick += Main.instance.ToSite;
    }

    public void SetLevelNumAndPlayVideo(int n)
    {
        _as.Stop();

        _levelsBlock.gameObject.SetActive(false);
        // Clearing the current block stops Step from driving the now hidden levels page while the
        // video plays.
        _currentBlock = null;
        _levelToLoad = n;

        // The flag is saved before playing, so the video is not shown again while it stays set.
        // Later level picks go straight to LoadLevel.
        if(DataManager.instance.SawSpeech == false)
        {
            DataManager.instance.SawSpeech = true;
            DataManager.instance.Save();

            _video.gameObject.SetActive(true);
            _video.Play();

            _help.gameObject.SetActive(true);
            // The skip option appears four seconds into the video.
            DOVirtual.DelayedCall(4.0f, ShowSkip);
        }
        else
        {
            LoadLevel();
        }
    }

    private void ShowSkip()
    {
        _skipBlock.gameObject.SetActive(true);
        // Making the skip block current lets Step pass input to it.
        _currentBlock = _skipBlock;
    }

    public void Skip()
    {
        LoadLevel();
    }

    private void LoadLevel()
    {
        _as.Stop();

        Reset();

        LevelManager.instance.Load(_levelToLoad);
    }

    private void MoveToOptions()
    {
        // DOKill drops any running move on the transform, so a quick back-and-forth does not leave
        // two tweens pulling at it. The same pattern repeats for each layer in every move method.
        Main.instance.uiCamera.transform.DOKill();
        // Y 50 is the same height that Reset snaps the camera to.
        Main.instance.uiCamera.transform.DOLocalMoveY(50.0f, 0.5f);

        _wiresFront.transform.DOKill();
        _wiresFront.transform.DOLocalMoveY(-1.6f, 0.5f);

        _wires1.transform.DOKill();
        _wires1.transform.DOLocalMoveY(0.6f, 0.5f);

        _wires2.transform.DOKill();
        _wires2.transform.DOLocalMoveY(1.2f, 0.5f);
    }

    private void MoveToMenu()
    {
        Main.instance.uiCamera.transform.DOKill();
        Main.instance.uiCamera.transform.DOLocalMoveX(0.0f, 0.5f);

        _wiresFront.transform.DOKill();
        _wiresFront.transform.DOLocalMoveX(0.0f, 0.5f);

        _wires1.transform.DOKill();
        _wires1.transform.DOLocalMoveX(0.0f, 0.5f);

        _wires2.transform.DOKill();
        _wires2.transform.DOLocalMoveX(0.0f, 0.5f);
    }

    public override void SwitchBlock(MenuBlock newBlock)
    {
        // A null block is ignored and the current one stays shown.
        if(newBlock != null)
        {
            if(_currentBlock != null)
            {
                // The previous block is hidden before the new one is shown, so only one page is
                // visible at a time.
                _currentBlock.gameObject.SetActive(false);
            }

            _currentBlock = newBlock;
            _currentBlock.gameObject.SetActive(true);
        }
    }

    public override void Unpause()
    {
        if(_currentBlock != null)
        {
            // On return from an overlay menu such as credits, focus goes back to the block that
            // was current.
            _currentBlock.FocusOn();
        }

        base.Unpause();
    }

    public void Exit()
    {
    }

    public void Reset()
    {
        _video.Stop();
        _video.gameObject.SetActive(false);
        _skipBlock.gameObject.SetActive(false);

        // Running camera tweens are killed first, otherwise they would keep moving the camera
        // after it is snapped to (0, 50, -30).
        Main.instance.uiCamera.transform.DOKill();
        Main.instance.uiCamera.transform.localPosition = new Vector3(0.0f, 50.0f, -30.0f);
    }

    protected override void OnEnable()
    {
        // Each enable starts on the main block and switches the controls to UI input.
        _currentBlock = _mainBlock;
        _currentBlock.gameObject.SetActive(true);

        base.OnEnable();

        ControlsManager.instance.ToUI();
    }

    private void LateUpdate()
    {
        // The vignette follows the UI camera in x and y after the frame's movement while keeping
        // its own z.
        _viniette.transform.position = new Vector3(Main.instance.uiCamera.transform.position.x, Main.instance.uiCamera.transform.position.y, _viniette.transform.position.z);
    }

    public override void Step()
    {
        if(_currentBlock != null)
        {
            _currentBlock.Step();
        }

        // The four mouse-driven buttons are polled every step, whatever block is current.
        _igg.Step();
        _help.Step();
        _twitter.Step();
        _gardevo.Step();
    }

    public void ToCredits()
    {
        UIManager.instance.Add(UIManager.CREDITS_MENU);
    }

    public void ToTrophees()
    {
        UIManager.instance.Add(UIManager.ALL_COLLECTABLES_MENU);
    }

    public void ToOptions()
    {
        SwitchBlock(_optionsBlock);
    }

    public void ToKeyboard()
    {
        // The camera rises to Y 32 while the three wire layers shift by different amounts.
        // MoveToOptions moves them all back.
        SwitchBlock(_keyboardBlock);

        Main.instance.uiCamera.transform.DOKill();
        Main.instance.uiCamera.transform.DOLocalMoveY(32.0f, 0.5f);

        _wiresFront.transform.DOKill();
        _wiresFront.transform.DOLocalMoveY(-13.0f, 0.5f);

        _wires1.transform.DOKill();
        _wires1.transform.DOLocalMoveY(-5.0f, 0.5f);

        _wires2.transform.DOKill();
        _wires2.transform.DOLocalMoveY(-10.0f, 0.5f);
    }

    public void ToVisuals()
    {
        SwitchBlock(_visualsBlock);
    }

    public void ToGamepad()
    {
        SwitchBlock(_gamepadBlock);
    }

    public void ToResetData()
    {
        UIManager.instance.Add(UIManager.RESET_DATA_MENU);
    }

    public void ToLevels()
    {
        UIManager.instance.Add(UIManager.LEVELS_MENU);
    }

    public void ToStart()
    {
        // The levels page sits to the side at X 32. MoveToMenu brings everything back to X 0.
        SwitchBlock(_levelsBlock);

        Main.instance.uiCamera.transform.DOKill();
        Main.instance.uiCamera.transform.DOLocalMoveX(32.0f, 0.5f);

        _wiresFront.transform.DOKill();
        _wiresFront.transform.DOLocalMoveX(-5.0f, 0.5f);

        _wires1.transform.DOKill();
        _wires1.transform.DOLocalMoveX(5.0f, 0.5f);

        _wires2.transform.DOKill();
        _wires2.transform.DOLocalMoveX(10.0f, 0.5f);
    }

    public override void Add()
    {
        // Starts the menu music, which SetLevelNumAndPlayVideo and LoadLevel stop, and hides help,
        // which is shown only during the video.
        _as.Play();
        _help.gameObject.SetActive(false);
    }

    public void ToContinue()
    {
    }
}
