/*
 * Animates the siren lamps with endless 0.15 s yoyo tweens started in Start: two lamps fade toward
 * half alpha, and the side lamp's width halves and returns.
 */
using DG.Tweening;
using UnityEngine;

public class Siren : MonoBehaviour
{
  [SerializeField] private tk2dSprite _lampBottom;
  [SerializeField] private tk2dSprite _lampRound;
  [SerializeField] private tk2dSprite _lampSide;
  [SerializeField] private tk2dSpriteAnimator _lamp;

  private void Start()
  {
    DOTween.ToAlpha(() => _lampBottom.color, x => _lampBottom.color = x, 0.5f, 0.15f).SetLoops(-1, LoopType.Yoyo);
    DOTween.ToAlpha(() => _lampRound.color, x => _lampRound.color = x, 0.5f, 0.15f).SetLoops(-1, LoopType.Yoyo);

    _lampSide.transform.DOScaleX(0.5f, 0.15f).SetLoops(-1, LoopType.Yoyo);
  }
}
