/*
 * Opens a shutter while any character stands inside and closes it after the last one leaves,
 * scaling the sprite's height over 0.5 s.
 */
using DG.Tweening;
using UnityEngine;

public class Rollete : Entity
{
  [SerializeField] private GameObject _sprite;

  private bool _opened;
  private int _characters;

  public override void OnCharacterEnter(ICharacter character)
  {
    // Counting occupants keeps one character's exit from closing the shutter on another who is
    // still inside.
    _characters++;
    if (!_opened && _characters == 1)
    {
      SoundManager.instance.Play(SoundManager.instance.shutter, false, 0.2f);
      _opened = true;
      _sprite.transform.DOScaleY(0f, 0.5f);
    }
  }

  public override void OnCharacterExit(ICharacter character)
  {
    _characters--;
    if (_opened && _characters == 0)
    {
      _opened = false;
      _sprite.transform.DOScaleY(1f, 0.5f);
    }
  }

  public override void Destroy()
  {
    _sprite.transform.DOKill();
    _sprite = null;
    base.Destroy();
  }
}
