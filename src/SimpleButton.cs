/*
 * Mouse-only button. Init must run first to fetch the Collider2D. After that, Step is called each
 * frame by the owner. It converts the mouse to UI-camera world space, toggles hover when the
 * pointer enters or leaves the collider, and raises OnClick on a left press while hovered. Select
 * raises the same event without the mouse.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleButton : MonoBehaviour
{
    public delegate void ClickDelegate();
    public event ClickDelegate OnClick;

    protected Collider2D _collider;
    protected bool _isOver;

    public virtual void Init()
    {
        // Step reads this collider, so Init must run before the first Step.
        _collider = GetComponent<Collider2D>();
    }

    public void Select()
    {
        if(OnClick != null)
        {
            OnClick();
        }
    }

    public virtual void Over()
    {
        _isOver = true;

        transform.DOKill();
        transform.DOScale(1.05f, 0.2f);
    }

    public virtual void Out()
    {
        _isOver = false;

        transform.DOKill();
        transform.DOScale(1.0f, 0.2f);
    }

    public void Step()
    {
        Vector3 mp = Main.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
        // The z is replaced by the button's own, so the bounds test compares only x and y.
        Vector3 v = new Vector3(mp.x, mp.y, transform.position.z);
        if(_collider.bounds.Contains(v))
        {
            // Over and Out fire only on a change, so the scale tween is not restarted every frame.
            if(!_isOver) Over();
        }
        else
        {
            if(_isOver) Out();
        }

        if(Input.GetMouseButtonDown(0))
        {
            // A click counts only if the pointer is inside and hover was already set.
            if(_collider.bounds.Contains(v) && _isOver)
            {
                if(OnClick != null)
                {
                    OnClick();
                }
            }
        }
    }
}
