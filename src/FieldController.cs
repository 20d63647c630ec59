/*
 * Acts as a pressure switch for a FieldEnergy barrier. While at least one character stands on it,
 * the light is lit, the button sits 0.4 units lower and the field is off. When the count drops
 * back to zero, all three revert. _characters counts occupants, and _active keeps On and Off from
 * repeating while the state is unchanged.
 */
using DG.Tweening;
using UnityEngine;

public class FieldController : Entity
{
    [SerializeField]
    private tk2dSprite _light;
    [SerializeField]
    private GameObject _button;
    [SerializeField]
    private FieldEnergy _field;

    private float _buttonY;
    private int _characters;
    private bool _active;
    
    public override void Init()
    {
        _characters = 0;
        _active = false;
        _light.color = new Color(_light.color.r, _light.color.g, _light.color.b, 0);
        // The resting height is recorded once, so On and Off move the button relative to it
        // instead of stacking offsets.
        _buttonY = _button.transform.localPosition.y;

        base.Init();
    }

    private void On()
    {
        DOTween.ToAlpha(()=> _light.color, x=> _light.color = x, 1, 0.15f);
        _button.transform.DOLocalMoveY(_buttonY - 0.4f, 0.1f);
        _active = true;
        _field.Off();
    }
    
    private void Off()
    {
        DOTween.ToAlpha(()=> _light.color, x=> _light.color = x, 0, 0.15f);
        _button.transform.DOLocalMoveY(_buttonY, 0.1f);
        _active = false;
        _field.On();
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        _characters++;

        if (!_active)
        {
            On();
        }
    }
    
    public override void OnCharacterExit(ICharacter character)
    {
        _characters--;

        if (_characters == 0 && _active)
        {
            Off();
        }
    }

    /// <summary>
    /// Counts down a character that leaves by removal instead of exit. Each occupant must be
    /// counted down exactly once by one of these two methods, or the count never reaches zero and
    /// the field stays off.
    /// </summary>
    public void OnCharacterRemove()
    {
        _characters--;

        if (_characters == 0 && _active)
        {
            Off();
        }
    }
    
    public override void Destroy()
    {
        _button = null;
        _field = null;
        _light = null;
        base.Destroy();
    }
}
