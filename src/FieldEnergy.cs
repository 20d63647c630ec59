/*
 * A barrier that hits any character entering it while active. On and Off play the tumbler sound at
 * half volume and tween the X scale to 1 or 0 over 0.1 s. It starts active after Init.
 */
using DG.Tweening;
using UnityEngine;

public class FieldEnergy : Entity
{
    private bool _active;

    public override void Init()
    {
        _active = true;
        
        base.Init();
    }

    public void On()
    {
        SoundManager.instance.Play(SoundManager.instance.tumbler, volume:0.5f);
        transform.DOScaleX(1, 0.1f);
        _active = true;
    }
    
    public void Off()
    {
        SoundManager.instance.Play(SoundManager.instance.tumbler, volume:0.5f);
        transform.DOScaleX(0, 0.1f);
        _active = false;
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        if (_active)
        {
            character.behavior.state.Hit();
        }
    }
}
