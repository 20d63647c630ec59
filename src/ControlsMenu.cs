/*
 * Controls screen that fades in its backdrop when enabled and removes itself through UIManager as
 * soon as any touch begins.
 */
using UnityEngine;

public class ControlsMenu : Menu
{
    private void Awake()
    {
        this._id = UIManager.CONTROLS_MENU;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        this.FadeIn(0.9f);
    }

    private void Update()
    {
    
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    UIManager.instance.Remove(UIManager.CONTROLS_MENU);
                }
            }
        
    }
}
