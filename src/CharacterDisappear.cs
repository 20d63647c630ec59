/*
 * Plays a one-second fade: restarts the particles, sets the sprite to opaque white, fades its
 * alpha to zero, then removes itself.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterDisappear : Entity
{
	[SerializeField]
	private ParticleSystem _ps;
	[SerializeField]
	private tk2dSprite _sprite;

    public override void Init()
    {
		_ps.time = 0;
		_ps.Play();

		_sprite.color = Color.white;

		DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 1.0f).OnComplete(Remove);

        base.Init();
    }
}
