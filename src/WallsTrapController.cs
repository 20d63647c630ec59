/*
 * Watches a set of Wall objects. Whenever any of them raises OnPress, it waits half a second and
 * then calls Return on each wall, which sends it and its partner back to their start heights.
 * Destroy unsubscribes and drops the list before pooling.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallsTrapController : Entity
{
	[SerializeField] private List<Wall> _walls;
	
	private void Awake()
	{
		foreach(var wall in _walls)
		{
			wall.OnPress += Return;
		}
	}

	public override void Destroy()
	{
		foreach(var wall in _walls)
		{
			wall.OnPress -= Return;
		}

		_walls.Clear();
		_walls = null;
		
		base.Destroy();
	}

	private IEnumerator ReturnDelay()
	{
		float t = 0;
		
		while(t < 0.5f)
		{
			t += Time.deltaTime;
			
			yield return null;
		}
		
		foreach(var wall in _walls)
		{
			wall.Return();
		}	
	}
	
	public void Return()
	{
		// Each press starts its own delayed return, so presses close together each trigger one.
		StartCoroutine(ReturnDelay());
	}
}
