/*
 * Drops stones to the _floor height once, when the first character enters, with sound, dust,
 * camera shake and a flickering dark overlay.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class StonesFall : Entity
{
  [SerializeField] private List<GameObject> _stones;
  [SerializeField] private List<EarthquakeDust> _dust;
  [SerializeField] private GameObject _stone;
  [SerializeField] private float _floor;

  private bool _triggered;

  public override void Destroy()
  {
    _stones.Clear();
    _stones = null;
    _dust.Clear();
    _dust = null;
    _stone = null;
    base.Destroy();
  }

  public void Fall()
  {
    SoundManager.instance.Play(SoundManager.instance.earthQuake);
    _stone.transform.DOLocalMoveY(_floor, 0.25f).SetEase(Ease.Linear);
    // Each stone starts after its own random delay of 0.1 to 1 s and falls in 0.25 s, so the drops
    // are staggered.
    foreach (GameObject stone in _stones) stone.transform.DOLocalMoveY(_floor, 0.25f).SetDelay(Random.Range(0.1f, 1f)).SetEase(Ease.Linear);
    foreach (EarthquakeDust dust in _dust) dust.Play();
    Main.instance.cameraScript.Shake(0.5f);

    // Four fades alternate between 0 and 0.5, their last argument stepping by 0.2, giving two dark
    // pulses.
    UIManager.instance.FadeBlack(0.0f, 0.5f, 0.2f, 0f);
    UIManager.instance.FadeBlack(0.5f, 0.0f, 0.2f, 0.2f);
    UIManager.instance.FadeBlack(0.0f, 0.5f, 0.2f, 0.4f);
    UIManager.instance.FadeBlack(0.5f, 0.0f, 0.2f, 0.6f);
  }

  public override void OnCharacterEnter(ICharacter character)
  {
    if (!_triggered)
    {
      _triggered = true;
      Fall();
    }
    base.OnCharacterEnter(character);
  }
}
