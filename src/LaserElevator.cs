/*
 * An elevator that descends once, when first entered. Move plays the start sound and its audio
 * source, fades the light in, switches the ray on and runs MoveRoutine. The routine pushes the
 * body down at 1.25 units per second until it passes _moveTo, then snaps onto that height so the
 * != loop ends, and plays the stop sound.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class LaserElevator : Entity
{
    [SerializeField]
    private float _moveTo;
    [SerializeField]
    private tk2dSprite _light;
    [SerializeField]
    private LaserElevatorRay _ray;
    [SerializeField]
    private AudioSource _as;
    
    private Rigidbody2D _body;

    private bool _active = false;
    /// <summary>
    /// Negative speed moves down, in units per second.
    /// </summary>
    private float _speed = -1.25f;
    
    public override void Init()
    {
        _light.color = new Color(255, 255, 255, 0);
        _body = GetComponent<Rigidbody2D>();
        
        base.Init();
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        // _active is never cleared, so later entries do nothing.
        if (!_active)
        {
            _active = true;
            Move();
        }
    }

    public void Move()
    {
        SoundManager.instance.Play(SoundManager.instance.elevatorBroken);
        _as.Play();
        DOTween.ToAlpha(()=> _light.color, x=> _light.color = x, 1, 0.25f);
        _ray.On();
        StartCoroutine(MoveRoutine());
    }

    private IEnumerator MoveRoutine()
    {
        while (transform.localPosition.y != _moveTo)
        {
            _body.velocity = new Vector2(0, _speed);

            // If _moveTo lies above the current height, the first frame snaps the elevator
            // straight up to it.
            if (transform.localPosition.y < _moveTo)
            {
                _body.velocity = Vector2.zero;
                transform.localPosition = new Vector3(transform.localPosition.x, _moveTo, transform.localPosition.z);
            }

            yield return null;
        }   
        
        SoundManager.instance.Play(SoundManager.instance.stop);
    }

    public override void Destroy()
    {
        _light = null;
        _body = null;
        // The ray only drops its sprite reference through DestroyManual; the ray's own Destroy is
        // not called here.
        _ray.DestroyManual();
        _ray = null;
        _as = null;
        
        base.Destroy();
    }
}
