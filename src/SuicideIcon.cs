/*
 * Timed icon that grows its body from zero to full size over the given time. When the growth ends
 * it raises OnComplete and then removes itself. Cancel removes it without raising the event.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SuicideIcon : Entity
{
    public delegate void CompletedDel();
    public event CompletedDel OnComplete;

    [SerializeField]
    private GameObject _body;

    public void Tween(float time)
    {
        _body.transform.localScale = Vector3.zero;
        // A linear ease makes the scale track elapsed time, for example half size at half the
        // time.
        _body.transform.DOScale(1.0f, time).SetEase(Ease.Linear).OnComplete(DispatchOnComplete);
    }

    public void Cancel()
    {
        Remove();
    }

    private void DispatchOnComplete()
    {
        if(OnComplete != null)
        {
            OnComplete();
        }

        Remove();
    }

    public override void Remove()
    {
        // Killing the body tween stops a removed icon from finishing later and raising OnComplete.
        _body.transform.DOKill();

        base.Remove();
    }
}
