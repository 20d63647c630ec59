/*
 * A bridge that collapses the first time a character enters it: each stone drops to local y -6
 * over 0.25 s and fades to zero alpha over 1 s, the solid terrain is switched off and the camera
 * shakes.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class BrokenBridge : Entity {

	[SerializeField] GameObject _stonesParent;
	[SerializeField] GameObject _terrain;

	private List<GameObject> _stones;

	private bool _triggered;

	public BrokenBridge () {
	}

	public override void Init ()
	{
		// Only direct children of _stonesParent are collected, so deeper objects are not animated.
		_stones = new List<GameObject> ();

		foreach( Transform t in _stonesParent.transform ) {
			_stones.Add( t.gameObject );
		};
	}

	public override void OnCharacterEnter (ICharacter character)
	{
		// _triggered makes the collapse happen once, and later entries do nothing.
		if( !_triggered ) {
			_triggered = true;

			Break();
		}
	}

	void Break() {
		foreach( GameObject g in _stones ) {
			// The drop and the fade each draw their own random delay of 0 to 0.3 s, so a stone may
			// start fading before or after it starts falling.
			g.transform.DOLocalMoveY(-6, 0.25f).SetEase(Ease.Linear).SetDelay( Random.Range(0,0.3f) );

			tk2dSprite sprite = g.GetComponent<tk2dSprite>();

			DOTween.ToAlpha(() => { 
				return sprite.color;  
			}, x => { 
				sprite.color = x; 
			}, 0, 1).SetDelay( Random.Range(0,0.3f) );
		}

		_terrain.SetActive (false);

		Main.instance.cameraScript.Shake (1f);
	}
}
