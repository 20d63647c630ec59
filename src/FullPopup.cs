/*
 * Fades its text from white to transparent over 0.2 seconds on Init, then removes itself. Because
 * the fade tween is targeted at the text, Destroy can kill it, and a pooled instance keeps no
 * running fade.
 */
using DG.Tweening;
using UnityEngine;

public class FullPopup : Entity
{
	private tk2dTextMesh _text;
	
	private void Awake()
	{
		_text = GetComponent<tk2dTextMesh>();
	}
	
	public override void Init()
	{
		_text.color = Color.white;
		
		DOTween.ToAlpha(() => _text.color, x => _text.color = x, 0, 0.2f).SetTarget(_text).OnComplete(() => 
		{
			Remove();
		});
		
		base.Init();
	}

	public override void Destroy()
	{
		_text.DOKill(false);
		
		base.Destroy();
	}
}
