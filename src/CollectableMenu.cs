/*
 * Pops up a found collectable over a frozen game. On enable it stops time, pauses sounds and
 * gameplay, switches controls to UI, shows collected/total progress and picks prompt sprites for a
 * DualShock 4 or Xbox pad. Step picks how Exit leaves: cancel or menu returns to play, and select
 * opens the all-collectables menu. Exit shrinks the sprite and fades out, then Destroy acts on
 * _toGameplay.
 */
using UnityEngine;
using DG.Tweening;

public class CollectableMenu : Menu
{
    [SerializeField]
    private tk2dSprite _collectable;

    [SerializeField]
    private GardeVo.Button _close;

    [SerializeField]
    private GameObject _closeText;

    [SerializeField]
    private tk2dSprite _closeIcon;

    [SerializeField]
    private tk2dSprite _showAllIcon;

    [SerializeField]
    private tk2dTextMesh _progress;

    /// <summary>
    /// Read by Destroy: true resumes the level and false adds the all-collectables menu. It is
    /// reset to true on every enable.
    /// </summary>
    private bool _toGameplay;

    private void Awake()
    {
        this._close.OnClick += Close;
        this._id = UIManager.COLLECTABLE_MENU;
    }

    /// <summary>
    /// Exits return to gameplay by default. Only UI_Select opens the full collectables list
    /// instead.
    /// </summary>
    protected override void OnEnable()
    {
        _toGameplay = true;

        base.OnEnable();

        ControlsManager.instance.ToUI();

        // Only the first joystick's hardware GUID chooses the sprites. A pad matching neither
        // branch keeps whatever sprites the icons already had.
        if (ControlsManager.instance.player.controllers.joystickCount > 0)
        {
            _closeIcon.gameObject.SetActive(true);
            _showAllIcon.gameObject.SetActive(true);

            string hardwareTypeGuid = ControlsManager.instance.player.controllers.Joysticks[0].hardwareTypeGuid.ToString();

            if (hardwareTypeGuid == CControls.SONY_DS4)
            {
                _closeIcon.SetSprite("PS4_Circle");
                _showAllIcon.SetSprite("PS4_Square");
            }
            else if (hardwareTypeGuid == CControls.XBOX_360 || hardwareTypeGuid == CControls.XBOX_ONE || hardwareTypeGuid == CControls.XBOX_ONE_WIN10)
            {
                _closeIcon.SetSprite("XboxOne_B");
                _showAllIcon.SetSprite("XboxOne_A");
            }
        }
        else
        {
            _closeIcon.gameObject.SetActive(false);
            _showAllIcon.gameObject.SetActive(false);
        }
        
     
        // Time is frozen from here on, so every tween in this menu uses SetUpdate(true) to keep
        // running.
        Time.timeScale = 0f;
        SoundManager.instance.PauseAllSounds();
        Gameplay.instance.Pause();

        // Mobile shows a tappable close button and PC shows close text. Any other platform value
        // shows neither.
        this._close.gameObject.SetActive(Main.instance.platform == Main.PLATFORM_MOBILE);
        this._closeText.SetActive(Main.instance.platform == Main.PLATFORM_PC);

        this._progress.text = DataManager.instance.Collected + "/" + DataManager.instance.TotalCollectable;

        SoundManager.instance.Play(SoundManager.instance.photo);

        this.FadeIn(0.9f);
    }

    private void Close(GardeVo.Button button)
    {
        Exit();
    }

    public override void Step()
    {
        if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Cancel) || ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Menu))
        {
            _toGameplay = true;
            this.Exit();
        }

        if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Select))
        {
            _toGameplay = false;
            this.Exit();
        }
    }

    public void ShowCollectable(string id)
    {
        this._collectable.SetSprite(id);

        this._collectable.transform.localScale = Vector3.zero;
        // Scale starts at zero and grows to one over 0.5 s after a 0.5 s delay, overshooting
        // slightly because of OutBack.
        this._collectable.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetUpdate(true).SetDelay(0.5f);
    }

    private void Exit()
    {

        this.Remove();
        // Kills the grow-in tween first so it cannot fight the shrink tween if the menu closes
        // within its first second.
        DOTween.Kill(this._collectable.transform);
        this._collectable.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InBack).SetUpdate(true);

        this.FadeOut(0.25f, 0, this.Destroy);
    }

    public override void Destroy()
    {
        DOTween.Kill(this._collectable.transform);

        base.Destroy();

        if(_toGameplay)
        {
            
            // Resumes only while a level is loaded. Otherwise time stays at zero.
            if (LevelManager.instance.level != null)
            {
                Time.timeScale = 1f;
                SoundManager.instance.ResumeAllSounds();
                ControlsManager.instance.ToGameplay();
                Gameplay.instance.Resume();
            }
        }
        else
        {
            UIManager.instance.Add(UIManager.ALL_COLLECTABLES_MENU);
        }
    }

}
