/*
 * Main page of the title screen. Init binds its six buttons. Each bound handler forwards to the
 * matching navigation call on the parent menu, except exit, which quits the application.
 */
using UnityEngine;
using GardeVo;

public class MainMenuBlock : MenuBlock
{
    [SerializeField]
    private Button _start;
    [SerializeField]
    private Button _options;
    [SerializeField]
    private Button _credits;
    [SerializeField]
    private Button _trophees;
    [SerializeField]
    private Button _resetData;
    [SerializeField]
    private Button _exit;

    public override void Init()
    {
        // Base setup runs before the button events are subscribed.
        base.Init();

        _start.OnClick += OnStart;
        _options.OnClick += OnOptions;
        _credits.OnClick += OnCredits;
        _trophees.OnClick += OnTrophees;
        _resetData.OnClick += OnResetData;
        _exit.OnClick += ToExit;
    }

    /// <summary>
    /// Init subscribes the credits, trophies and reset handlers. OnLevels has no button: start
    /// already reaches the levels block, and "levelsMenu" is not a registered menu.
    /// </summary>
    private void OnCredits(Button button)
    {
        _parentMenuBlock.ToCredits();
    }

    private void OnTrophees(Button button)
    {
        _parentMenuBlock.ToTrophees();
    }

    private void OnResetData(Button button)
    {
        _parentMenuBlock.ToResetData();
    }

    private void OnLevels(Button button)
    {
        _parentMenuBlock.ToLevels();
    }

    private void ToExit(Button button)
    {
        // Application.Quit has no effect when running in the Unity editor, only in a built player.
        Application.Quit();
    }

    private void OnOptions(Button button)
    {
        _parentMenuBlock.ToOptions();
    }

    private void OnStart(Button button)
    {
        // Start leads to the level select page, which slides the camera sideways.
        _parentMenuBlock.ToStart();
    }
}
