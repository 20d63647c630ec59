/*
 * Plays the train crash once the linked speaker finishes, then moves to the next level. Action
 * starts a callback chain: crash sound and camera shake, a white flash, a fade to black, and
 * finally LevelManager.Next.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TrainTransition : Entity, IAction
{
  [SerializeField] private Speaker _speaker;

  private bool _triggered;
  private ICharacter _character;

  private void Awake()
  {
    _speaker.Completed += Action;
  }

  public void Action()
  {
    SoundManager.instance.Play(SoundManager.instance.trainCrash, false, 1f, 32);
    Main.instance.cameraScript.Shake(3f);
    UIManager.instance.WhiteFlash(0.2f, 10, 0.0f, FadeInBlack);
  }

  private void FadeInBlack()
  {
    UIManager.instance.FadeBlack(0f, 1f, 1f, 0f, MoveCharacter);
  }

  private void MoveCharacter()
  {
    LevelManager.instance.Next();
  }

  public override void Destroy()
  {
    if (_speaker != null) _speaker.Completed -= Action;
    _speaker = null;
    base.Destroy();
  }
}
