/*
 * A pop-up indicator. Show plays a sound, grows from 0 to full scale in 0.1 s and shrinks back
 * after a 0.5 s delay. Hide shrinks it and then removes it. tweening reports whether any tween on
 * the transform is still running.
 */
using DG.Tweening;
using UnityEngine;

public class Full : Entity
{
    public bool tweening
    {
        get { return DOTween.IsTweening(transform); }
    }
    
    public void Show()
    {
        SoundManager.instance.Play(SoundManager.instance.full, volume:0.5f);
        // Killing earlier tweens lets Show restart from scale 0 even when it is called again
        // mid-animation.
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.1f);
        transform.DOScale(0, 0.1f).SetDelay(0.5f);
    }

    public void Hide()
    {
        transform.DOKill();
        transform.DOScale(0, 0.1f).OnComplete(Remove);
    }

    public override void Destroy()
    {
        transform.DOKill();
        base.Destroy();
    }
}
