/*
 * Blinks a random logo sprite again and again, from a coroutine that Awake starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MainMenuLogo : MonoBehaviour
{

	[SerializeField]
	private List<tk2dSprite> _sprites;

	private void Awake()
	{
		StartCoroutine(Blink());
	}

	private IEnumerator Blink()
	{
		tk2dSprite sprite;
		while (true)
		{
			sprite = _sprites[Random.Range(0, _sprites.Count)];
			// Range(2, 6) gives 2 to 5, and odd counts are lowered, so loops is 2 or 4 and each
			// Yoyo fade ends back at full alpha.
			var loops = Random.Range(2, 6);
			if (loops % 2 != 0)
			{
				loops--;
			}

			DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0, 0.1f).SetLoops(loops, LoopType.Yoyo);

			yield return new WaitForSeconds(Random.Range(1f, 2f));
		}
	}
}
