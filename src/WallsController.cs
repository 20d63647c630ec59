/*
 * Runs WallGroups one after another. Launch starts the first group, and each group's Finished
 * launches the next, until the last group's finish raises OnFinish.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class WallsController : Entity
{
	public delegate void FinishedDel();
	public event FinishedDel OnFinish;
	
	[SerializeField] private List<WallGroup> _groups;
	
	private int _currentGroup;
	
	private void Awake()
	{
		_currentGroup = 0;
		
		foreach(var group in _groups)
		{
			group.Finished += OnWallGroupFinish;
		}
	}
	
	public void Launch()
	{
		_groups[0].Launch();
	}
	
	private void OnWallGroupFinish()
	{
		// With two groups, the first finish moves _currentGroup to 1 and launches that group. The
		// second finish makes it 2, past the last index, and raises OnFinish.
		if(++_currentGroup <= _groups.Count - 1)
		{
			_groups[_currentGroup].Launch();
		}
		else
		{
			if(OnFinish != null)
			{
				OnFinish();
			}
		}
	}
}
