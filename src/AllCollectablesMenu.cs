/*
 * Shows the collectables screen. On enable it fades in and writes the collected count over the
 * total. Each step it closes on cancel or menu input, which shrinks every icon, fades out and,
 * once destroyed, resumes gameplay if a level is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class AllCollectablesMenu : Menu
{
    [SerializeField]
    private tk2dTextMesh _progress;
    [SerializeField]
    private List<CollectableIcon> _icons;

    public override void Init()
    {
        _id = UIManager.ALL_COLLECTABLES_MENU;

        base.Init();
    }

    protected override void OnEnable()
    {
        FadeIn(0.9f);

        // The text reads as count/total, for example 3/12, and is read from DataManager again on
        // each enable.
        _progress.text = DataManager.instance.Collected + "/" + DataManager.instance.TotalCollectable;

        base.OnEnable();
    }

    private void Exit()
    {
        foreach(var i in _icons)
        {
            i.Hide();
        }

        Remove();
        FadeOut(0.25f, 0.0f, Destroy);
    }

    public override void Destroy()
    {
        base.Destroy();

        // With no level loaded, for example when opened from the main menu, there is no paused
        // game, so time scale, sounds, controls and gameplay are left untouched.
        if(LevelManager.instance.level != null)
        {
            Time.timeScale = 1.0f;

            SoundManager.instance.ResumeAllSounds();
            ControlsManager.instance.ToGameplay();
            Gameplay.instance.Resume();
        }
    }

    public override void Step()
    {
        if(ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Cancel) || ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Menu))
        {
            Exit();
        }
    }
}
