/*
 * Credits screen whose id is set in Init, so Init must run before Remove or Destroy can target it.
 * It fades in on enable and, on cancel or menu, fades out before destroying itself.
 */
using UnityEngine;

public class CreditsMenu : Menu
{
    public override void Init()
    {
        this._id = UIManager.CREDITS_MENU;

        base.Init();
    }

    protected override void OnEnable()
    {
        this.FadeIn(0.9f);
        base.OnEnable();
    }

    private void Exit()
    {
        this.Remove();
        this.FadeOut(0.25f, 0, this.Destroy);
    }

    public override void Step()
    {
      
        if (ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Cancel) || ControlsManager.instance.systemPlayer.GetButtonDown(RewiredActions.UI_Menu))
        {
            this.Exit();
        }
    }
}
