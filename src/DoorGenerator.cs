/*
 * Generator that must be hit five times before it runs and powers a circular door. Hits one to
 * four each play a hit sound, turn on the next lamp, light the door a step, flash the light and
 * start a short shake. The fifth hit plays a looping work sound, turns on the last lamp, makes the
 * door ready and marks the generator active, so later hits do nothing. Only one vibration
 * coroutine runs at a time, and each one puts the object back at the position saved in Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class DoorGenerator : Entity
{
    [SerializeField]
    private tk2dSprite _light;

    [SerializeField]
    private CircleDoor _door;

    [SerializeField]
    private List<GameObject> _lamps;

    [SerializeField]
    private AudioSource _as;

    private int _hits;
    private bool _active;
    private Vector3 _originalPos;
    private IEnumerator _vibration;

    public override void Init()
    {
        _originalPos = transform.localPosition;
        _active = false;
        // The light starts fully transparent and only shows during flashes or once the generator
        // is active.
        _light.color = new Color (_light.color.r, _light.color.g, _light.color.b, 0);
        foreach (var item in _lamps)
        {
            item.SetActive(false);
        }

        if (_as != null)
            SoundManager.instance.AddGameplayAudioSource(_as);

        base.Init();
    }

    public override void Hit()
    {
        if (!_active)
        {
            // The pre-increment makes hits one to four take this branch; the fifth hit reaches the
            // else branch.
            if (++_hits < 5)
            {
                _as.clip = SoundManager.instance.generatorHit;
                _as.loop = false;
                _as.Play();
                // Hit n turns on lamp n-1, so the first four lamps light in list order.
                _lamps[_hits-1].SetActive(true);
                _door.Light();

                DOTween.Kill(_light);
                _light.color = Color.white;
                // Resets the light to full white, then fades it to transparent in 0.15 s; the
                // tween is tagged with _light so the Kill above can cancel it.
                DOTween.ToAlpha(() => _light.color, x => _light.color = x, 0, 0.15f).SetTarget(_light);

                if (_vibration != null)
                {
                    StopCoroutine(_vibration);
                    _vibration = null;
                }
                _vibration = Vibrate(0.2f);
                StartCoroutine(_vibration);
            }
            else
            {
                _as.clip = SoundManager.instance.generatorWork;
                _as.loop = true;
                _as.Play();
                // Lamp index 4 is the fifth lamp, so the list needs at least five entries.
                _lamps[4].SetActive(true);
                _door.Ready();
                _active = true;

                if (_vibration != null)
                {
                    StopCoroutine(_vibration);
                    _vibration = null;
                }
                _vibration = Vibrate(3f);
                StartCoroutine(_vibration);

                DOTween.Kill(_light);
                // Once the flash tween is killed, the light stays solid white while the generator
                // runs.
                _light.color = Color.white;
            }

            base.Hit();
        }
    }

    public void SingleVibrate()
    {
        if (_vibration != null)
        {
            StopCoroutine(_vibration);
            _vibration = null;
        }
        _vibration = Vibrate(0.2f);
        StartCoroutine(_vibration);
    }

    private IEnumerator Vibrate(float time)
    {
        float t = 0;
        int c = 0;
        while (t < time)
        {
            t += Time.deltaTime;
            // The object moves on every third frame only, giving a coarser jitter of up to 0.05
            // units on each axis.
            if (++c == 3)
            {
                c = 0;
                transform.localPosition = new Vector3(_originalPos.x + Random.Range(-0.05f, 0.05f), _originalPos.y + Random.Range(-0.05f, 0.05f), _originalPos.z);
            }
            yield return null;
        }
        transform.localPosition = _originalPos;
        // Clearing the handle here lets later callers know that no vibration is running.
        _vibration = null;
    }

    public override void Destroy()
    {
        _as = null;

        DOTween.Kill(_light);
        _light = null;
        _door = null;

        _lamps.Clear();
        _lamps = null;

        if (_vibration != null)
        {
            StopCoroutine(_vibration);
            _vibration = null;
        }

        base.Destroy();
    }
}
