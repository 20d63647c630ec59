/*
 * Displays text set through the text property and removes itself three seconds after Init. The
 * seconds are counted by summing frame deltas, so the wait follows Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup : Entity
{
	[SerializeField] private tk2dTextMesh _text;
	[SerializeField] private GameObject _line;
	
	private float _lifeTime = 3;
	
	public string text
	{
		set
		{
			_text.text = value;
		}
	}

	public override void Init()	
	{
		StartCoroutine(Lifetime());
	}
	
	private IEnumerator Lifetime()
	{
		float time = 0;
		
		while(time < _lifeTime)
		{
			time += Time.deltaTime;
			
			yield return null;
		}
		
		Remove();
	}
}
