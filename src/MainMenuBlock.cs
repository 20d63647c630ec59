using UnityEngine;
using GardeVo;

public class MainMenuBlock : MenuBlock
{
    [SerializeField]
    private Button _start;
    [SerializeField]
    private Button _options;
    [SerializeField]
    private Button _exit;

    public override void Init()
    {
        base.Init();

        _start.OnClick += OnStart;
        _options.OnClick += OnOptions;
        _exit.OnClick += ToExit;
    }

    /// <summary>
    /// These handlers are not subscribed in Init, so credits, trophies, reset and level select
    /// cannot be reached from this block.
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
        Application.Quit();
    }

    private void OnOptions(Button button)
    {
        _parentMenuBlock.ToOptions();
    }

    private void OnStart(Button button)
    {
        _parentMenuBlock.ToStart();
    }
}
