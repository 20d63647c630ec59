/*
 * Launches a set of WallMove walls together and raises Finished once every wall has reported
 * finishing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallGroup : MonoBehaviour
{
	public delegate void FinishedDel();
	public event FinishedDel Finished;
	
	[SerializeField] private List<WallMove> _walls;
	
	private int _finishedWalls;

	private void Awake()
	{
		foreach(var wall in _walls)
		{
			wall.OnFinish += OnWallFinish;
		}
	}

	private void OnWallFinish()
	{
		_finishedWalls++;
		
		// With three walls, the third OnFinish brings the count to 3 and raises Finished.
		if(_finishedWalls == _walls.Count)
		{
			if(Finished != null)
			{
				Finished();
			}
		}
	}
	
	public void Launch()
	{
		foreach(var wall in _walls)
		{
			wall.Move();
		}
	}
}
