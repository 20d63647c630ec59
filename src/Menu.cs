/*
 * Base for screens handled by UIManager. Subclasses set _id, and Remove and Destroy pass it on to
 * UIManager. It owns a fade sprite with instant, fade-in and fade-out helpers whose tweens ignore
 * timeScale. It also keeps a paused flag that OnEnable clears and logs the object's name as a
 * screen view on each enable. Init, Step, Add, Clear and SwitchBlock are empty hooks.
 */
using UnityEngine;
using DG.Tweening;

public class Menu : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite _fade;
    
    protected string _id;

    protected bool _paused;
    

    public virtual void Init()
    {

    }

    public virtual void SwitchBlock(MenuBlock block)
    {

    }

    protected void FadeInInstantly()
    {
        _fade.gameObject.SetActive(true);
        _fade.color = new Color(_fade.color.r, _fade.color.g, _fade.color.b, 0.9f);
    }

    protected void FadeIn(float alpha = 0.9f)
    {
        if (_fade != null)            
        {
            _fade.gameObject.SetActive(true);
            // Alpha is reset to zero first, so every fade-in starts transparent and rises to the
            // target over 0.5 s.
            _fade.color = new Color(_fade.color.r, _fade.color.g, _fade.color.b, 0);

            DOTween.ToAlpha(() => _fade.color, x => _fade.color = x, alpha, 0.5f).SetUpdate(true);
        }
    }

    protected void FadeOut(float time, float delay = 0, TweenCallback callback = null)
    {
        // The delay applies to the tween itself. The callback, such as Destroy, runs once alpha
        // reaches zero.
        DOTween.ToAlpha(() => _fade.color, x => _fade.color = x, 0f, time).SetUpdate(true).OnComplete(callback).SetDelay(delay);
    }

    private void OffFade()
    {
        if (_fade != null)
        {
            _fade.gameObject.SetActive(false);
        }
    }

    protected virtual void OnEnable()
    {
        this._paused = false;

        GoogleAnalyticsManager.instance.googleAnalytics.LogScreen(gameObject.name);
    }

    public virtual void Unpause()
    {
        this._paused = false;
    }

    public virtual void Pause()
    {
        this._paused = true;
    }

    public void Remove()
    {
        UIManager.instance.Remove(_id);
    }

    public virtual void Destroy()
    {
        UIManager.instance.Destroy(_id);
    }

    public string id => _id;

    public virtual void Clear()
    {

    }

    public bool paused => _paused;

    public virtual void Step()
    {

    }

    public virtual void Add()
    {

    }
}
