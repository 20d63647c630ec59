/*
 * Plays a scripted elevator breakdown. MoveTo shuts the doors and starts the Movement coroutine,
 * which drives the rigidbody down through four fixed local heights in turn and pauses at each one
 * with camera shake, sound, a fade flash, sparkles and heat glow. After the fourth stop it
 * schedules a crash sound for 1 s later and starts a 2 s timer that calls LevelManager.Next, then
 * keeps falling at ten times _speed until y reaches _finalPoint. _movement holds the running
 * coroutine so MoveTo and Destroy can stop it. Init must run first because it fetches the
 * Rigidbody2D that Movement drives.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ElevatorBroken : Entity, IMovable
{
    [SerializeField]
    private GameObject _door1;
    [SerializeField]
    private GameObject _door2;
    [SerializeField]
    private ParticleSystem _sparkles1;
    [SerializeField]
    private ParticleSystem _sparkles2;
    [SerializeField]
    private tk2dSprite _heat1;
    [SerializeField]
    private tk2dSprite _heat2;
    [SerializeField]
    private tk2dSprite _bg;
    [SerializeField]
    private float _speed = 2;
    /// <summary>
    /// The coroutine currently running, or null when idle; Movement clears it itself once it
    /// reaches _finalPoint.
    /// </summary>
    private IEnumerator _movement;
    private Rigidbody2D _body;

    /// <summary>
    /// Local y heights where the fall pauses, passed in order from -345 down to -353. The gaps
    /// shrink from 5 to 2 to 1 unit while the speed rises, so later stops come fast: at _speed 2,
    /// the 5 units take 2.5 s, then the 2 units take 0.2 s at 10 units per second.
    /// </summary>
    private float _brokenPoint1 = -345;
    private float _brokenPoint2 = -350;
    private float _brokenPoint3 = -352;
    private float _brokenPoint4 = -353;
    private float _finalPoint = -400f;
    
    public event EventHandler ReachDestination;
    public event EventHandler AbortCall;
    
    /// <summary>
    /// Caches the body before anything can call MoveTo, and starts the doors opening so the cab
    /// begins open.
    /// </summary>
    public override void Init()
    {
        _body = GetComponent<Rigidbody2D>();
        
        Open();
        
        base.Init();
    }

    public void Break()
    {
    }
    

    public override void Destroy()
    {
        // The coroutine is stopped before the fields below are nulled, so it can no longer reach
        // them.
        if (_movement != null)
        {
            StopCoroutine(_movement);
            _movement = null;
        }

        _door1 = null;
        _door2 = null;
        _body = null;
        _sparkles1 = null;
        _sparkles2 = null;
        _heat1 = null;
        _heat2 = null;
        _bg = null;
        base.Destroy();
    }

    private void Open()
    {
        // Both door tweens last 0.5 s; Open squashes each door's Y scale to 0 and Close restores
        // it to 1.
        _door1.transform.DOScaleY(0, 0.5f);
        _door2.transform.DOScaleY(0, 0.5f);
    }
    
    private void Close()
    {
        _door1.transform.DOScaleY(1, 0.5f);
        _door2.transform.DOScaleY(1, 0.5f);
    }
    
    public void MoveTo(Vector3 point)
    { 
       Close();

        // A run already in progress is stopped and its velocity zeroed, so a new call restarts the
        // sequence instead of two coroutines driving one body.
        if (_movement != null)
        {
            _body.velocity = Vector2.zero;
            StopCoroutine(_movement);
        }
           
        _movement = Movement(point);
        StartCoroutine(_movement);
    }

    private IEnumerator Movement(Vector3 point)
    {
        // Each stage loop pushes the body down until it passes its height, then snaps y exactly
        // onto it, so the next != check sees equality and the loop ends. A stage that starts below
        // its height snaps upward at once, so a restart from MoveTo after the first stop jumps
        // back to -345.
        while (transform.localPosition.y != _brokenPoint1)
        {
            // _speed is in units per second, whatever the frame rate: 2 goes down 2 units a second.
            _body.velocity = new Vector2(0, _speed * -1);

            if (transform.localPosition.y < _brokenPoint1)
            {
                _body.velocity = Vector2.zero;
                transform.localPosition = new Vector3(transform.localPosition.x, _brokenPoint1, transform.localPosition.z);
                
                UIManager.instance.FadeBlack(0,0.5f, 0.2f);
                UIManager.instance.FadeBlack(0.5f,0f, 0.2f, 0.2f);
                
                Main.instance.cameraScript.Shake(0.2f);
                SoundManager.instance.Play(SoundManager.instance.earthQuake);

                // Holds at the first stop for 1 s; the velocity stays zero meanwhile because the
                // loop body is not running.
                yield return new WaitForSeconds(1f);
            }

            yield return null;
        }

        while (transform.localPosition.y != _brokenPoint2)
        {
            _body.velocity = new Vector2(0, _speed * -1);

            if (transform.localPosition.y < _brokenPoint2)
            {
                _body.velocity = Vector2.zero;
                transform.localPosition = new Vector3(transform.localPosition.x, _brokenPoint2, transform.localPosition.z);
                
                UIManager.instance.FadeBlack(0,0.5f, 0.2f);
                UIManager.instance.FadeBlack(0.5f,0f, 0.2f, 0.2f);
                
                Main.instance.cameraScript.Shake(0.2f);
                SoundManager.instance.Play(SoundManager.instance.earthQuake);

                // Every later stop holds for 0.4 s instead.
                yield return new WaitForSeconds(0.4f);
            }

            yield return null;
        }
        
        // Between the second and third stops the heat sprites fade in over 0.2 s and the
        // background turns blurred; Shake(100) stays on until the CancelShake at the next stop.
        DOTween.ToAlpha(()=> _heat1.color, x=> _heat1.color = x, 1, 0.2f);
        DOTween.ToAlpha(()=> _heat2.color, x=> _heat2.color = x, 1, 0.2f);

        Main.instance.cameraScript.Shake(100);
        _sparkles1.Play();
        _sparkles2.Play();
        
        UIManager.instance.FadeBlack(0,0.5f, 0.2f);
        UIManager.instance.FadeBlack(0.5f,0f, 0.2f, 0.2f);
                
        _bg.SetSprite("elevatorBlury");

        while (transform.localPosition.y != _brokenPoint3)
        {
            // From here the drop runs at five times _speed, which is 10 units per second with the
            // default 2.
            _body.velocity = new Vector2(0, _speed * -5);

            if (transform.localPosition.y < _brokenPoint3)
            {
                _body.velocity = Vector2.zero;
                transform.localPosition = new Vector3(transform.localPosition.x, _brokenPoint3, transform.localPosition.z);

                // Arrival undoes every effect started before this loop: shake, sparkles, heat glow
                // and blurred background.
                Main.instance.cameraScript.CancelShake();
                _sparkles1.Stop();
                _sparkles2.Stop();
                
                DOTween.ToAlpha(()=> _heat1.color, x=> _heat1.color = x, 0, 0.2f);
                DOTween.ToAlpha(()=> _heat2.color, x=> _heat2.color = x, 0, 0.2f);
                
                _bg.SetSprite("elevator");

                yield return new WaitForSeconds(0.4f);
            }

            yield return null;
        }
        
        // The same effects restart for the fourth drop, and the fourth stop reverses them the same
        // way.
        _bg.SetSprite("elevatorBlury");
        
        Main.instance.cameraScript.Shake(100);
        _sparkles1.Play();
        _sparkles2.Play();
        
        DOTween.ToAlpha(()=> _heat1.color, x=> _heat1.color = x, 1, 0.2f);
        DOTween.ToAlpha(()=> _heat2.color, x=> _heat2.color = x, 1, 0.2f);
        
        UIManager.instance.FadeBlack(0,0.5f, 0.2f);
        UIManager.instance.FadeBlack(0.5f,0f, 0.2f, 0.2f);
        
        while (transform.localPosition.y != _brokenPoint4)
        {
            _body.velocity = new Vector2(0, _speed * -5);

            if (transform.localPosition.y < _brokenPoint4)
            {
                _body.velocity = Vector2.zero;
                transform.localPosition = new Vector3(transform.localPosition.x, _brokenPoint4, transform.localPosition.z);
                
                Main.instance.cameraScript.CancelShake();
                _sparkles1.Stop();
                _sparkles2.Stop();
                
                DOTween.ToAlpha(()=> _heat1.color, x=> _heat1.color = x, 0, 0.2f);
                DOTween.ToAlpha(()=> _heat2.color, x=> _heat2.color = x, 0, 0.2f);
                
                _bg.SetSprite("elevator");

                yield return new WaitForSeconds(0.4f);
            }

            yield return null;
        }
        
        Main.instance.cameraScript.Shake(100);
        _bg.SetSprite("elevatorBlury");
        _sparkles1.Play();
        _sparkles2.Play();
        
        DOTween.ToAlpha(()=> _heat1.color, x=> _heat1.color = x, 1, 0.2f);
        DOTween.ToAlpha(()=> _heat2.color, x=> _heat2.color = x, 1, 0.2f);
        
        UIManager.instance.FadeBlack(0,0.5f, 0.2f);
        UIManager.instance.FadeBlack(0.5f,0f, 0.2f, 0.2f);
        
        UIManager.instance.FadeBlack(0,1f, 0.5f, 1f);

        
        // The crash sound fires after 1 s through a DOTween delay and the level change after 2 s
        // through a separate coroutine, both while the loop below keeps falling. With _speed 2,
        // the 47 units to _finalPoint take about 2.35 s at 20 units per second, so the level
        // change is due before the fall ends.
        DOVirtual.DelayedCall( 1f, Crash);
        StartCoroutine(NavigateToNextLevel());
        
        // This loop uses > rather than != and snaps afterward, so it ends on the first frame y is
        // at or below -400.
        while (transform.localPosition.y > _finalPoint)
        {
            _body.velocity = new Vector2(0, _speed * -10);

            yield return null;
        }  
        
        _body.velocity = Vector2.zero;
        transform.localPosition = new Vector3(transform.localPosition.x, _finalPoint, transform.localPosition.z);

        _sparkles1.Stop();
        _sparkles2.Stop();
        
        // Clearing _movement marks the elevator idle for MoveTo and Destroy.
        _movement = null;
    }

    private void Crash()
    {
        SoundManager.instance.Play(SoundManager.instance.crash);
    }

    private IEnumerator NavigateToNextLevel()
    {
        // The timer counts scaled frame time, so a timescale of 0 also halts the countdown.
        float t = 0f;
        while (t < 2f)
        {
            t += Time.deltaTime;
            yield return null;
        }

        LevelManager.instance.Next();
    }
    

}
