/*
 * Pause-and-rewind overlay. Enabling it pauses gameplay and sounds, sets time scale to 0 and pops
 * in a pause icon. After one second it swaps to the rewind icon and steps through seven screen
 * frames. When the frames end it fades out, and on destroy it asks the level manager for the next
 * step. The tweens and delays created here use unscaled time because time is frozen while the
 * overlay runs.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class RewindMenu : Menu
{
    [SerializeField]
    private tk2dSprite _button;
    [SerializeField]
    private tk2dSprite _screens;

    /// <summary>
    /// The next frame number to show. Rewind resets it to 1.
    /// </summary>
    private int _frame = 1;

    public override void Init()
    {
        _id = UIManager.REWIND_MENU;

        base.Init();
    }

    private IEnumerator PlayScreens()
    {
        SoundManager.instance.Play(SoundManager.instance.rewind);

        int counter = 1;

        while (counter < 8)
        {
            _screens.SetSprite("scr" + counter);
            counter++;

            yield return new WaitForSeconds(0.15f);
        }

        Exit();
    }

    private void AnimCompletedDelegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c)
    {
        Exit();
    }

    protected override void OnEnable()
    {
        SoundManager.instance.Play(SoundManager.instance.pause);

        _screens.gameObject.SetActive(false);
        _button.SetSprite("rewind_pause");
        _button.transform.localScale = Vector3.zero;
        // SetUpdate(true) is required because time scale is set to 0 a few lines later, and a
        // scaled-time tween or delay would never finish.
        _button.transform.DOScale(Vector3.one, 0.5f).SetUpdate(true);

        DOVirtual.DelayedCall(1.0f, Rewind).SetUpdate(true);

        ControlsManager.instance.ToUI();

        Gameplay.instance.Pause();
        // Time stays frozen for the whole overlay.
        Time.timeScale = 0.0f;
        SoundManager.instance.PauseAllSounds();

        SoundManager.instance.Play(SoundManager.instance.pause);

        FadeIn(0.5f);

        base.OnEnable();
    }

    private void Rewind()
    {
        _screens.gameObject.SetActive(true);
        _button.SetSprite("rewind_rewind");

        _frame = 1;
        PlayFrame();
    }

    private void PlayFrame()
    {
        _screens.SetSprite("scr" + _frame);

        // _frame starts at 1, so frames scr1 to scr7 show 0.1 seconds apart, then the menu exits.
        if(++_frame < 8)
        {
            DOVirtual.DelayedCall(0.1f, PlayFrame).SetUpdate(true);
        }
        else
        {
            Exit();
        }
    }

    public void Exit()
    {
        Remove();
        FadeOut(0.25f, 0.0f, Destroy);
    }

    public override void Destroy()
    {
        base.Destroy();

        // This runs when the fade-out completes, so the level manager moves on only after the
        // overlay is gone.
        LevelManager.instance.Next();
    }
}
