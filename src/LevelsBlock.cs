/*
 * Level select page. Hovering a level button plays a preview animation named after that button.
 * Clicking one hands its zero-based index to MainMenu, which may play the intro video before
 * loading.
 */
using UnityEngine;
using GardeVo;

public class LevelsBlock : MenuBlock
{
    [SerializeField]
    private Button _level1;
    [SerializeField]
    private Button _level2;
    [SerializeField]
    private Button _level3;
    [SerializeField]
    private Button _level4;

    [SerializeField]
    private Button _back;

    [SerializeField]
    private tk2dSpriteAnimator _preview;

    [SerializeField]
    private MainMenu _menu;

    public override void Init()
    {
        base.Init();

        _level1.OnClick += LoadLevel1;
        _level2.OnClick += LoadLevel2;
        _level3.OnClick += LoadLevel3;
        _level4.OnClick += LoadLevel4;

        _back.OnClick += Back;

        _level1.OnOver += ChangePreview;
        _level2.OnOver += ChangePreview;
        _level3.OnOver += ChangePreview;
        _level4.OnOver += ChangePreview;
    }

    private void ChangePreview(Button b)
    {
        // The clip name is "level" plus the button's name, so a button named 2 plays clip level2.
        // The animator needs one clip per button.
        _preview.Play("level" + b.name);
    }

    private void LoadLevel1(Button b)
    {
        // Indices are zero-based, so the first button loads level 0 and the fourth loads level 3.
        _menu.SetLevelNumAndPlayVideo(0);
    }

    private void LoadLevel2(Button b)
    {
        _menu.SetLevelNumAndPlayVideo(1);
    }

    private void LoadLevel3(Button b)
    {
        _menu.SetLevelNumAndPlayVideo(2);
    }

    private void LoadLevel4(Button b)
    {
        _menu.SetLevelNumAndPlayVideo(3);
    }
}
