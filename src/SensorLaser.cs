/*
 * Hits every character that touches the ray and, if the ray is idle, flashes it for a while before
 * restoring it.
 */
using DG.Tweening;
using UnityEngine;

public class SensorLaser : Entity
{

  [SerializeField] private tk2dSprite _ray;

  private bool _active;

  private void On()
  {
    _ray.SetSprite("movLaser");
    _active = true;
    _ray.transform.DOKill();
    _ray.transform.localScale = new Vector3(_ray.transform.localScale.x, 0.5f, 1f);
    // Eight yoyo loops of 0.1 s pulse the height between 0.5 and 1.5 for 0.8 s. Off then restores
    // the idle sprite and scale; touches during the flash still hit but don't restart it.
    _ray.transform.DOScaleY(1.5f, 0.1f).SetLoops(8, LoopType.Yoyo).OnComplete(Off);
  }

  private void Off()
  {
    _ray.transform.DOKill();
    _ray.transform.localScale = new Vector3(_ray.transform.localScale.x, 1f, 1f);
    _ray.SetSprite("pixLaser");
    _active = false;
  }

  public override void OnCharacterEnter(ICharacter character)
  {
    SoundManager.instance.Play(SoundManager.instance.laser);
    character.behavior.state.Hit();
    if (!_active) On();
  }

  public override void Destroy()
  {
    _ray.transform.DOKill();
    _ray = null;
    base.Destroy();
  }
}
