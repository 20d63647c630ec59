/*
 * Plays a sprite animation from its first frame on each Init and removes the entity when the
 * animation completes.
 */
using System;
using UnityEngine;

public class VFX : Entity
{
  private tk2dSpriteAnimator _animator;

  public override void Init()
  {
    if (_animator == null) _animator = GetComponent<tk2dSpriteAnimator>();
    _animator.PlayFromFrame(0);
    // Assigning rather than adding the callback keeps repeated Init calls from stacking handlers.
    _animator.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(AnimCompleteDelegate);
    base.Init();
  }

  private void AnimCompleteDelegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c)
  {
    Debug.Log("ANIM COMPLETED");
    Remove();
  }
}
